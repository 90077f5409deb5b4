/*
 * A tutorial step that Start begins and that reports completion through IsFinished.
 */
using UnityEngine;

public interface ILiveTutorialCommand
{
    void Start();
    bool IsFinished();
}
