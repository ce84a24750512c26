/*
 * Names the exercise kinds; members take implicit values zero through four.
 */
using UnityEngine;

public enum ExerciseType
{
    Default,
    Text,
    TongueTwister,
    Images,
    End
}
