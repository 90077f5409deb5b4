/*
 * Supplies tutorial steps for the rhythm and battle live modes, returning one ILiveTutorialCommand
 * per action. Most getters take an int mode, but the rhythm animation-end and gauge getters take
 * none.
 */
using UnityEngine;

public interface ILiveTutorial
{

    ILiveTutorialCommand GetRhythmTapCommand(int mode);
    ILiveTutorialCommand GetRhythmFlickCommand(int mode);
    ILiveTutorialCommand GetRhythmLongTapCommand(int mode);
    ILiveTutorialCommand GetRhythmSameTimeTapCommand(int mode);
    ILiveTutorialCommand GetRhythmAnimationStartCommand(int mode);
    ILiveTutorialCommand GetRhythmAnimationEndCommand();
    ILiveTutorialCommand GetRhythmGaugeCommand();

    ILiveTutorialCommand GetBattleTapCommand(int mode);
    ILiveTutorialCommand GetBattleFlickCommand(int mode);
    ILiveTutorialCommand GetBattleReplaceCommand(int mode);
    ILiveTutorialCommand GetBattleApealCommand(int mode);
    ILiveTutorialCommand GetBattleAnimationCommand(int mode);
}
