/*
 * Answers the server-info request locally. Send ignores the post data and headers it is given and
 * fills Receive with a fixed dictionary of version, host, maintenance, result, time and
 * master-data-hash entries. It sets Error to an empty string and ends the coroutine without ever
 * yielding a value.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
internal sealed class LocalServerGetServerInfo
{
    internal IDictionary Receive { get; private set; }

    internal string Error { get; private set; }

    internal
    IEnumerator Send(
        byte[] postData,
        Dictionary<string, string> headers
    )
    {
        // The numeric entries are boxed int zeros. A reader that casts them to another numeric
        // type fails.
        Receive = new Dictionary<string, object>{
            {"client_version", "1.0.0"},
            {"client_update_location", "https://play.google.com/store/apps/details?id=yap"},
            {"hostname", "http://203.0.113.10"},
            {"asset_bundle_hostname", "https://storage.example/test//Android/1.0.0"},
            {"resources_hostname", "https://storage.example/resources/"},
            {"maintenance_state", 0},
            {"is_firstplay", 0},
            {"result_code", 0},
            {"time", 0},
            {"master_data_hash", "e6b9754dfd709e44b290f778784b76592e031ab1c687cdce147b7237272b128b"},
        };

        Error = string.Empty;

        // Ends the enumerator on its first MoveNext. Receive and Error are already set by the time
        // a caller waiting on it resumes.
        yield break;
    }
}
