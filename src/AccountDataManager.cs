/*
 * Keeps the account (account id, gdkey and a list of users per save slot) for the rest of the
 * game. Awake loads it from the device save in slot Number1. SetAccountData replaces it in memory
 * only, and Save writes the in-memory copy back. The getters return 0 or null while no account is
 * held, so callers may ask before any data exists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アカウント情報管理
/// </summary>
/// <remarks>
/// サーバーから受け取ったアカウント（セーブ枠ごとのユーザー一覧）を持ち、端末にも保存する。
/// </remarks>
public class AccountDataManager : Singleton<AccountDataManager>
{
	/// <summary>アカウント情報</summary>
	private AccountData MyAccountData;

	private void Awake()
	{
		// 端末に保存してあるアカウント情報を読む
		MyAccountData = UserSaveData.GetAccountData(UserSaveData.SaveNumber.AccountData, GameDataManager.SaveType.Number1);
	}

	/// <summary>
	/// アカウント情報をセット
	/// </summary>
	public void SetAccountData(AccountData accountData)
	{
		MyAccountData = accountData;
	}

	/// <summary>
	/// アカウント情報を端末に保存
	/// </summary>
	public void Save()
	{
		UserSaveData.Set(UserSaveData.SaveNumber.AccountData, MyAccountData, GameDataManager.SaveType.Number1);
		UserSaveData.Save();
	}

	/// <summary>
	/// アカウントID（無ければ0）
	/// </summary>
	public int GetAccountID()
	{
		return (MyAccountData != null) ? MyAccountData.account_id : 0;
	}

	/// <summary>
	/// セーブ枠ごとのユーザー一覧（アカウント情報が無ければnull）
	/// </summary>
	public List<AccountUser> GetAccountUserList()
	{
		return (MyAccountData != null) ? MyAccountData.account_users : null;
	}

	/// <summary>
	/// 指定セーブ枠のユーザー（無ければnull）
	/// </summary>
	public AccountUser GetAccountUser(int saveNo)
	{
		List<AccountUser> accountUsers = GetAccountUserList();
		if (accountUsers == null)
		{
			return null;
		}
		// Null entries are skipped; if several users share saveNo, Find returns the first of them.
		return accountUsers.Find(user => user != null && user.save_no == saveNo);
	}

	/// <summary>
	/// Level5IDで選んだアカウント（gdkeyがある）か
	/// </summary>
	public bool IsLevel5IDAccountSelect()
	{
		// An empty gdkey counts the same as a missing one.
		return MyAccountData != null && !string.IsNullOrEmpty(MyAccountData.gdkey);
	}
}
