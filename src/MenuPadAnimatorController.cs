/*
 * Calls ChangeShowStatus(false) on the menu when this object is disabled, which lets
 * WaitWindowClose leave its wait loop and hide the menu plane.
 */
using UnityEngine;

public class MenuPadAnimatorController : MonoBehaviour {
    /// <summary>
    /// アニメーターへのアタッチ用
    /// アニメーションが終了したら、Updateでのアニメーション終了チェック処理を無効化する
    /// </summary>
    [SerializeField]
    private MenuPadController MenuPadController;

    /// <summary>
    /// アニメーション終了
    /// </summary>
    private void OnDisable() {
        MenuPadController.ChangeShowStatus(false);
    }
}
