/*
 * Clears the menu's IsShowing flag when this object is disabled, which ends WaitWindowClose's
 * wait.
 */
using UnityEngine;

public class MenuPadAnimEventController : MonoBehaviour {

    [SerializeField]
    private MenuPadController Menu;

    /// <summary>
    /// アニメーション終了時
    /// </summary>
    private void OnDisable() {
        Menu.IsShowing = false;
    }

}
