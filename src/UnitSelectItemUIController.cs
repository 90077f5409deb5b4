/*
 * Controller for one unit entry in the unit select list. Its view reads the unit's name and youkai
 * ids through it, and it passes taps and name edits on to UnitSelectController. Name editing runs
 * through a dialog. The IsTapEditName flag is held from the tap until the user either confirms a
 * non-empty name or cancels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitSelectItemUIController : MonoBehaviour
{
    private UnitSelectController UnitController;
    private UnitSelectItemUIController.OnItemSelectedEvent CallBackFunction;
    private UnitSelectListData ListData;
    private UnitSelectItemUIView View;
    private bool IsTapEditName;

    public delegate void OnItemSelectedEvent(int categoryID);

    public UnitSelectListData Data
    {
        get
        {
            return this.ListData;
        }
    }

    /// <summary>
    /// These properties dereference ListData, so Init must run before the view or any caller reads
    /// them.
    /// </summary>
    public int UnitNo
    {
        get
        {
            return this.ListData.UnitData.unit_no;
        }
    }

    public string UnitName
    {
        get
        {
            return this.ListData.UnitData.name;
        }
    }

    public int[] UnitYoukaiIDs
    {
        get
        {
            return this.ListData.UnitData.user_youkai_ids;
        }
    }

    public UnitSelectItemUIView ThisView
    {
        get
        {
            return this.View;
        }
    }

    /// <summary>
    /// Stores the controller, data and callback, and fetches the view only the first time. After
    /// that it initializes the view, which reads these properties right away.
    /// </summary>
    public void Init(UnitSelectController controller, UnitSelectListData listData, UnitSelectItemUIController.OnItemSelectedEvent callbackFunction, int pageIndex)
    {
        this.UnitController = controller;
        this.ListData = listData;
        this.CallBackFunction = callbackFunction;

        if (this.View == null)
            this.View = this.gameObject.GetComponent<UnitSelectItemUIView>();
        this.View.Init(this, pageIndex);
    }

    public void OnClick(int id)
    {
        this.UnitController.OnChangeScene(id);
    }

    public void OnRecommendation()
    {
        DialogController dialog = null;
        dialog = DialogController.StartDialog("オススメユニット編成機能が実装されるのは\n１２月以降予定です", () =>
        {
            dialog.CloseDialog();
        }
        , true);

    }

    /// <summary>
    /// Ignores repeated taps while an edit dialog flow is still open.
    /// </summary>
    public void OnEditName()
    {
        if (IsTapEditName)
            return;

        IsTapEditName = true;
        StartCoroutine(CoEditName());
    }

    IEnumerator CoEditName()
    {
        DialogController dialog = null;
        // The input starts with the name currently displayed in the view.
        dialog = DialogController.StartDialog(DialogController.UnitSelect.Input, "ユニット名", "※ユニット名はいつでも変更ができます", this.ThisView.GetUnitName()
        , () =>
        { //はいを押した場合
            string name = dialog.GetInputText(DialogController.UnitSelect.Input);
            dialog.CloseDialog();

            if (string.IsNullOrEmpty(name))
            {
                DialogController dialogError = null;
                dialogError = DialogController.StartDialog("エラー", "空欄は入力できません。", () =>
                {
                    // An empty name reopens the input dialog without clearing IsTapEditName, so
                    // taps stay blocked until a valid name is entered or the dialog is cancelled.
                    StartCoroutine(CoEditName());
                    dialogError.CloseDialog();
                });
            }
            else
            {
                // The view and the unit controller are updated together, so the displayed name
                // matches the stored one.
                this.ThisView.SetUnitName(name);
                this.UnitController.SetUnitName(name);
                IsTapEditName = false;
            }
        }
        , () =>
        { //いいえを押した場合
            dialog.CloseDialog();
            IsTapEditName = false;
        });
        yield break;
    }
}
