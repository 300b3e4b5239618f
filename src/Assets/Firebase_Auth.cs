using Firebase.Auth;

/*  로그인된 사용자 인증 오브젝트를 모든 스크립트에 공유하는 클래스  */

public class Firebase_Auth
{
    public static FirebaseAuth auth = FirebaseAuth.DefaultInstance;
}
