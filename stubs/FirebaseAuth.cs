// Stand-in for Firebase sign-in (Firebase.Auth): not the service. The sign-in scene is not part of this
// code, so the host sets CurrentUser to the signed-in player (null: nobody signed in).
namespace Firebase.Auth
{
    public sealed class FirebaseUser { }

    public sealed class FirebaseAuth
    {
        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();
        public FirebaseUser CurrentUser { get; set; }
    }
}
