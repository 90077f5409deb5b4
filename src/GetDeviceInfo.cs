/*
 * Reads device and app details on Android through Unity's JNI bridge. It calls static Java members
 * or methods on the current UnityPlayer activity, plus two SystemInfo values, and builds the app's
 * external save directory from them. Each call creates new Java handles, so results are not
 * cached.
 */
using UnityEngine;


public class GetDeviceInfo {

	public GetDeviceInfo()
	{
	}

	internal static string GetReplacedBundleID()
	{
		string bundleID = BundleID();
		return bundleID;
	}

	public static string Name()
	{
		return GetDeviceName();
	}

	public static string BundleID()
	{
		return GetPakageName();
	}

	/// <summary>
	/// Returns the hardware model; GetDeviceUser returns the user-assigned device name, and Name
	/// returns the model.
	/// </summary>
	public static string GetDeviceName()
	{
		return SystemInfo.deviceModel;
	}

	public static string GetDeviceUser()
	{
		return SystemInfo.deviceName;
	}

	public static void DeviceTokenInit()
	{
	}

	public static string GetDeviceToken()
	{
		string dt = string.Empty;
		using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject jo = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
			// Relies on the activity class defining a getDeviceToken method that returns a string.
			dt = jo.Call<string>("getDeviceToken");
		}
		return dt;
	}

	public static string GetDeviceTokenError()
	{
		return "Not implemented";
	}

	public static string GetDirectoryBase() {
			return "Android/data/";
	}

	public static string GetAndroidSave() {
		return ".s";
	}

	public static string GetAndroidID() {
		AndroidJavaClass    unityPlayer;
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity;
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject contentResolver;
		contentResolver = activity.Call<AndroidJavaObject>("getContentResolver");
       
		AndroidJavaClass settingsSecure;
		settingsSecure = new AndroidJavaClass("android.provider.Settings$Secure");
		string androidID;
		// Reads the key name from Settings.Secure first, then looks up its value through the
		// activity's content resolver.
		androidID = settingsSecure.GetStatic<string>("ANDROID_ID");
		
		string s;
        s = settingsSecure.CallStatic<string>("getString", contentResolver, androidID);
		return s;
	}

	public static string GetPakageName()
	{
		AndroidJavaClass    unityPlayer;
        unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject   activity;
        activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		string pakageName ;
		pakageName =activity.Call<string>("getPackageName");
		return pakageName;
	}

	public static string GetExtendPath() {
        string path;
        AndroidJavaClass    env;
        env = new AndroidJavaClass ("android.os.Environment");
        AndroidJavaObject   dirname;
        dirname = env.CallStatic<AndroidJavaObject>("getExternalStorageDirectory");
        path = dirname.Call<string>("getPath");
		return path;
	}

	// Android の場合の保存先パス.
	public static string GetAndroidSavePath() {
		string path = GetExtendPath();
		string bundle_id = GetPakageName();
		string android_dir = GetDirectoryBase();
		string android_save = GetAndroidSave();

		// Joins storage root, "/", "Android/data/", package name and ".s", giving
		// "<root>/Android/data/<package>.s". GetDirectoryBase already ends in a slash, so none is
		// added before the package.
		string base_path = ""+path+"/"+android_dir
			+bundle_id
			+android_save;
		return base_path;
	}

	/**
	 * 端末の使用済みメモリ数を取得する.
	 */
	public static long GetUsedMemory()
	{
		long memory = 0;

		// Asks a plugin Java class for its static getUsedMemory result; memory starts at 0.
		AndroidJavaClass _pluginJC = new AndroidJavaClass("com.telrenor.dev1.UnityProj2.MemoryTestPlugin");

		if (_pluginJC != null)
		{
			memory = _pluginJC.CallStatic<long>("getUsedMemory");
		}

		return memory;
	}
	
	/**
	 * バージョンコードを取得する. 
	 */
	public static string GetVersionCode()
	{
		return NetworkDefinition.CLIENT_VERSION_CODE.ToString();
	}
}
