namespace Assets.Scripts
{
	using UnityEngine;

	/// <summary>
	/// Drives the Android vibrator service for a set time. Where there is none, HasVibrator is
	/// false and Vibrate falls back to Handheld.Vibrate.
	/// </summary>
	public static class Vibration
	{
#if UNITY_ANDROID && !UNITY_EDITOR
		static readonly AndroidJavaObject vibrator = new AndroidJavaClass("com.unity3d.player.UnityPlayer")
			.GetStatic<AndroidJavaObject>("currentActivity")
			.Call<AndroidJavaObject>("getSystemService", "vibrator");
#endif

		public static bool HasVibrator()
		{
#if UNITY_ANDROID && !UNITY_EDITOR
			return vibrator != null && vibrator.Call<bool>("hasVibrator");
#else
			return false;
#endif
		}

		public static void Vibrate(long milliseconds)
		{
#if UNITY_ANDROID && !UNITY_EDITOR
			if (HasVibrator())
			{
				vibrator.Call("vibrate", milliseconds);
				return;
			}
#endif
			Handheld.Vibrate();
		}
	}
}
