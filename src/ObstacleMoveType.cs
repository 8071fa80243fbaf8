/*
 * Lists the two obstacle movement modes, O_MoveTo and O_MoveRotate.
 */
using UnityEngine;

[System.Serializable]
public enum ObstacleMoveType
{
    O_MoveTo,
    O_MoveRotate
}
