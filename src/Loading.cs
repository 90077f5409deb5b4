/*
 * Nested loading indicator: each Begin raises a counter and shows the panel on the first call, and
 * each End lowers it, hiding the panel at zero. Two Begins need two Ends; an End while not loading
 * is ignored.
 */
using UnityEngine;

public class Loading : Singleton<Loading> {

    [SerializeField]
    GameObject LoadingPanel = default;


	public bool IsLoading { get; private set; }

	private int LoadingCount;

	void Awake () {
		LoadingPanel.SetActive(false);
        IsLoading = false;

        LoadingCount = 0;
	}

	public void Begin () {
		if (!IsLoading) {
			LoadingPanel.SetActive(true);
			IsLoading = true;
		}
		++LoadingCount;
    }

	public void End () {
		if (IsLoading) {
			--LoadingCount;
			if (LoadingCount <= 0) {
                LoadingPanel.SetActive(false);
                IsLoading = false;

                LoadingCount = 0;
            }
		}
	}
}
