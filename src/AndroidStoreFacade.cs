using UnityEngine;

/// <summary>
/// Opens store links on Android.
/// </summary>
public class AndroidStoreFacade {
	
	public static  void OpenAndroidStore ( string uri ) {
		
		Application.OpenURL( uri );
	}
}
