using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flashes two indicator objects. Each setter shows its object and starts a 0.2 s timer, and Update
/// hides the object when the timer runs out.
/// </summary>
public class CheckTapSeReq : MonoBehaviour
{
		[SerializeField]
		private GameObject GoTapStart = null;
		[SerializeField]
		private GameObject GoSeStart = null;
		private float TapStartTimer;
		private float SeStartTimer;

		private readonly float OffTime = 0.2f;
		
		private void Start() {
			GoTapStart.SetActive(false);
			GoSeStart.SetActive(false);
		}
		
		private void Update() {
			// A timer at or below zero is idle. A call during a flash restarts the full 0.2 s.
			if (this.TapStartTimer > 0) {
				this.TapStartTimer -= Time.deltaTime;
				if (this.TapStartTimer <= 0) {
					this.GoTapStart.SetActive(false);
				}
			}
			if (this.SeStartTimer > 0) {
				this.SeStartTimer -= Time.deltaTime;
				if (this.SeStartTimer <= 0) {
					this.GoSeStart.SetActive(false);
				}
			}
		}
		
		internal void SetActiveTapStart() {
			this.GoTapStart.SetActive(true);
			this.TapStartTimer = this.OffTime;
		}

		internal void SetActiveSeStart() {
			this.GoSeStart.SetActive(true);
			this.SeStartTimer = this.OffTime;
		}
}
