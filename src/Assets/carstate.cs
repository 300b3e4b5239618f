/*
 * Numbered states shared across the game: car motion and outcome, turn direction, game phase, map
 * and a sound flag.
 */
using UnityEngine;
public enum carstate {
    forward = 0,
    back = 1,
    right = 2,
    left = 3,
    death = 4, finish = 5,
}
public enum carstate_r {
    forward = 0,
    back = 1,
    right = 2,
    left = 3,
}
public enum gamestate {
    Playing = 0,
    Pause = 1,
    End = 2,
}
public enum Map {
    map0 = 0,
    map1 = 1,
}
public enum SOUNDOFF {
    SOUND_OFF = 1,
}
