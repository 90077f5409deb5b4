/*
 * Local-server handler for the user medal request; it always answers with an empty "user_medals"
 * list, because GetMedals adds nothing.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
sealed class ApiItemGetUserMedals : LocalApiBase
{

    public ApiItemGetUserMedals()
    {

    }

    public override void InitLocalServer()
    {
        Debug.Log("MessageItemGetUserMedals:ローカル実行");

        Receive.Add("user_medals", GetMedals());
    }

    private List<object> GetMedals()
    {
        List<object> db = new List<object>();

        return db;
    }
}
