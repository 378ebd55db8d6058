/*
 * Shows one-time help panels, each tracked by an entry in LoopHandler.howToTextsNeededList.
 * Entries of 0 and 1 keep the feature on, 1 marks a panel ready to show, and Clear moves a shown
 * panel from 1 to 2. Awake scales the panels to the screen shape, and LoadInGameAssets and
 * UnloadInGameAssets fill and empty the panel textures. Init activates the first panel marked 1,
 * and Clear retires it, saves progress to PlayerPrefs and switches the whole feature off once no
 * entry is 0 or 1.
 */
using System;
using UnityEngine;

[System.Serializable]
public class HowToPlayManager : MonoBehaviour
{
	public int currentHowToID = -1;
	
	public Transform[] howToTransformList;
	public MeshRenderer[] bgRendererList;
	public MeshRenderer element01Renderer;
	public MeshRenderer element02Renderer;
	public MeshRenderer element03Renderer;
	public MeshRenderer element04Renderer;
	public MeshRenderer element05Renderer;
	public MeshRenderer element06Renderer;
	public MeshRenderer element07Renderer;
	public MeshRenderer element08Renderer;
	public MeshRenderer element09Renderer;
	public MeshRenderer element10Renderer;
	public MeshRenderer element11Renderer;
	public MeshRenderer element12Renderer;
	public MeshRenderer element13Renderer;
	
	public virtual void Awake()
	{
		// This is height over width, relative to 2:3. A ratio of 0.75 gives 1.125, and the 4:3
		// factor 0.90 trims it to 1.0125, the uniform scale given to every panel.
		float displaySize = LoopHandler.yHeight/LoopHandler.xWidth;
		float posFix = displaySize/(0.66666667f);
		float posFactor = 1.0f;
		if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_3_2) posFactor = 1.0f;
		else if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_4_3) posFactor = 0.90f;
		else if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_10) posFactor = 0.97f;
		else if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3) posFactor = 0.95f;
		else if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3_B) posFactor = 0.945f;
		else if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_9) posFactor = 0.935f;
		posFix *= posFactor;
		
		foreach(Transform t in howToTransformList) t.localScale = new Vector3(1*posFix,1*posFix,1*posFix);
	}
	
	public virtual void LoadInGameAssets()
	{
		int i = 0;
		bool needLoad = false;
		// Textures are loaded only when at least one entry is still 0. Entries of 1 or 2 alone do
		// not trigger a load.
		for(i=0; i<LoopHandler.howToTextsNeededList.Length; i++) if(LoopHandler.howToTextsNeededList[i] == 0) { needLoad = true; break; }
		
		if(LoopHandler.enableHowToPlay == 1)
		{
			if(needLoad)
			{
				element01Renderer.material.mainTexture = (Texture)Resources.Load("Textures/UserInterface/UIIcons_Skate");
				element02Renderer.material.mainTexture = (Texture)Resources.Load("Textures/UserInterface/UIIcons_MoneyYellow");
				element03Renderer.material.mainTexture = (Texture)Resources.Load("Textures/UserInterface/UIIcons_Star");
				element04Renderer.material.mainTexture = (Texture)Resources.Load("Textures/UserInterface/UIIcons_Magnet");
				// Slot 05 reuses slot 02's texture, and slots 10 to 12 reuse slot 09's, instead of
				// loading them again.
				element05Renderer.material.mainTexture = element02Renderer.material.mainTexture;
				element06Renderer.material.mainTexture = (Texture)Resources.Load("Textures/UserInterface/UIIcons_Helmet");
				element07Renderer.material.mainTexture = (Texture)Resources.Load("Textures/UserInterface/UIIcons_Chainsaw");
				element08Renderer.material.mainTexture = (Texture)Resources.Load("Textures/UserInterface/UIIcons_Shotgun");
				element09Renderer.material.mainTexture = (Texture)Resources.Load("Textures/UserInterface/UIArrow");
				element10Renderer.material.mainTexture = element09Renderer.material.mainTexture;
				element11Renderer.material.mainTexture = element09Renderer.material.mainTexture;
				element12Renderer.material.mainTexture = element09Renderer.material.mainTexture;
				element13Renderer.material.mainTexture = (Texture)Resources.Load("Textures/UserInterface/UIFinger");
				
				Texture2D bgTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIFrame");
				foreach(MeshRenderer m in bgRendererList) m.material.mainTexture = bgTexture;
			}
		}
	}
	
	public virtual void UnloadInGameAssets()
	{
		// References are cleared only while the feature is on. After Clear has set enableHowToPlay
		// to 0, the textures stay assigned.
		if(LoopHandler.enableHowToPlay == 1)
		{
			element01Renderer.material.mainTexture = null;
			element02Renderer.material.mainTexture = null;
			element03Renderer.material.mainTexture = null;
			element04Renderer.material.mainTexture = null;
			element05Renderer.material.mainTexture = null;
			element06Renderer.material.mainTexture = null;
			element07Renderer.material.mainTexture = null;
			element08Renderer.material.mainTexture = null;
			element09Renderer.material.mainTexture = null;
			element10Renderer.material.mainTexture = null;
			element11Renderer.material.mainTexture = null;
			element12Renderer.material.mainTexture = null;
			element13Renderer.material.mainTexture = null;
			
			foreach(MeshRenderer m in bgRendererList) m.material.mainTexture = null;
		}
	}
	
	public virtual void Init()
	{
		// Only the first entry marked 1 is shown, and howToTransformList must be indexed in step
		// with this list and be at least as long. If no entry is 1, currentHowToID keeps its
		// value.
		for(int i=0; i<LoopHandler.howToTextsNeededList.Length; i++)
		{
			if(LoopHandler.howToTextsNeededList[i] == 1)
			{
				howToTransformList[i].gameObject.SetActive(true);
				currentHowToID = i;
				
				if(currentHowToID == LoopHandler.HOW_TO_COUNT-1) AudioManager.PlaySoundFX(AudioManager.ZOMBIE_MOAN_04);
				
 				break;
			}
		}
	}
	
	public virtual bool Clear()
	{
		// Retires the active panel by changing its entry from 1 to 2 and saving it under a
		// per-index key, so later sessions read it back as shown.
		if(currentHowToID != -1 && LoopHandler.howToTextsNeededList[currentHowToID] == 1)
		{
			LoopHandler.howToTextsNeededList[currentHowToID] = 2;
			PlayerPrefs.SetInt( "howTo"+currentHowToID+"-show", LoopHandler.howToTextsNeededList[currentHowToID] );
			
			howToTransformList[currentHowToID].gameObject.SetActive(false);
			currentHowToID = -1;
		}
		
		bool noHowToText = true;
		// A remaining 1 asks LoopHandler to pause for another panel and stops the scan. A 0 keeps
		// the feature on but lets the scan continue.
		for(int i=0; i<LoopHandler.howToTextsNeededList.Length; i++)
		{
			if(LoopHandler.howToTextsNeededList[i] == 1)
			{
				noHowToText = false;
				LoopHandler.needHowToPlayPause = true;
				break;
			}
			else if(LoopHandler.howToTextsNeededList[i] == 0)
				noHowToText = false;
		}
		if(noHowToText)
		{
			LoopHandler.enableHowToPlay = 0;
			PlayerPrefs.SetInt("howToOn", LoopHandler.enableHowToPlay);
		}
		
		// This is true only when no entry is 0 or 1, including an empty list, which is exactly
		// when the feature has just been switched off and saved.
		return noHowToText;
	}
	
	public virtual void Main() {}
}
