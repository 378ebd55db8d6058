/*
 * Keeps run-wide score statistics in static fields and animates two pop-up labels, one for the hit
 * combo multiplier and one for the coin count. The static methods ComputeScore and ShowCoins
 * update counters and, only in the play/update loop state, enlarge a label to 1.3 times its start
 * scale, make it opaque and set it to SCALE_DOWN. Update then shrinks it back to start scale,
 * switches to FADE, and keeps shrinking and fading it until the scale reaches zero, then hides it.
 * The label transforms and renderers are cached statically in Awake, so Awake must run before
 * those static methods. Init resets per-run display state; Clear resets the totals.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ScoreHandler : MonoBehaviour
{
	/// <summary>
	/// Seconds since the last combo hit; ComputeScore zeroes it, and the combo closes once it
	/// reaches HIT_MIN_TIME.
	/// </summary>
	[NonSerialized]
	public static float comboTimer;
	[NonSerialized]
	public static float coinsTimer;
	/// <summary>
	/// SCALE_DOWN, FADE and IDLE are the animation states held in textComboState and
	/// textCoinsState.
	/// </summary>
	[NonSerialized]
	public static int SCALE_DOWN = 1;
	[NonSerialized]
	public static int FADE = 2;
	[NonSerialized]
	public static int IDLE = 3;
	[NonSerialized]
	public static float START_X_SCALE = 1f;
	[NonSerialized]
	public static float START_Y_SCALE = 1f;
	[NonSerialized]
	public static float END_X_SCALE = START_X_SCALE * 1.3f;
	[NonSerialized]
	public static float END_Y_SCALE = START_Y_SCALE * 1.3f;
	/// <summary>
	/// lastHitComboCount and lastCoinsCollectedCount hold the values last written to the labels, so
	/// the text is rebuilt only when the count changes.
	/// </summary>
	[NonSerialized]
	public static int currentHitComboCount;
	[NonSerialized]
	public static int lastHitComboCount;
	[NonSerialized]
	public static float currentScore;
	[NonSerialized]
	public static float lastScore;
	/// <summary>
	/// maxComboCount counts closed combos of more than one hit; maxHitComboCount keeps the longest
	/// one.
	/// </summary>
	[NonSerialized]
	public static int maxComboCount;
	[NonSerialized]
	public static int maxHitComboCount;
	[NonSerialized]
	public static int enemiesKilledCount;
	[NonSerialized]
	public static int starsPickedCount;
	[NonSerialized]
	public static int coinsCollectedCount;
	[NonSerialized]
	public static int lastCoinsCollectedCount;
	[NonSerialized]
	public static float HIT_MIN_TIME = 1.5f;
	[NonSerialized]
	private static bool showComboStat;
	[NonSerialized]
	private static bool showCoinsStat;
	[NonSerialized]
	private static int textComboState = IDLE;
	[NonSerialized]
	private static int textCoinsState = IDLE;
	public TextMesh textCombo;
	public TextMesh textCoins;
	public MeshRenderer eCoinRenderer;
	/// <summary>
	/// Kept static so the static ComputeScore and ShowCoins can reach the labels; if several
	/// instances exist, the last Awake wins.
	/// </summary>
	[NonSerialized]
	private static Transform textComboTransform;
	[NonSerialized]
	private static MeshRenderer textComboRenderer;
	[NonSerialized]
	private static Transform textCoinsTransform;
	[NonSerialized]
	private static MeshRenderer textCoinsRenderer;
	private Transform eCoinTransform;

	public virtual void Awake()
	{
		if (textCombo != null)
		{
			textComboTransform = textCombo.transform;
		}
		if (textCombo != null)
		{
			textComboRenderer = (MeshRenderer)textCombo.renderer;
		}
		if (textCoins != null)
		{
			textCoinsTransform = textCoins.transform;
		}
		if (textCoins != null)
		{
			textCoinsRenderer = (MeshRenderer)textCoins.renderer;
		}
		if (eCoinRenderer != null)
		{
			eCoinTransform = eCoinRenderer.transform;
		}
	}

	/// <summary>
	/// Re-enables the component and resets combo, coin-display and animation state, but not score
	/// totals, which Clear resets.
	/// </summary>
	public virtual void Init()
	{
		enabled = true;
		comboTimer = 0;
		coinsTimer = 0;
		currentHitComboCount = (lastHitComboCount = 0);
		lastCoinsCollectedCount = 0;
		showComboStat = false;
		showCoinsStat = false;
		textComboState = IDLE;
		textCoinsState = IDLE;
		if (textCombo != null)
		{
			textCombo.text = "x0";
		}
		if (textComboTransform != null)
		{
			textComboTransform.localScale = new Vector3(START_X_SCALE, START_Y_SCALE, 1f);
		}
		if (textCoins != null)
		{
			textCoins.text = "000";
		}
		if (textCoinsTransform != null)
		{
			textCoinsTransform.localScale = new Vector3(START_X_SCALE, START_Y_SCALE, 1f);
		}
		if (eCoinRenderer != null)
		{
			// Copies the coin label's scale to the coin icon so both animate together.
			eCoinTransform.localScale = textCoinsTransform.localScale;
		}
	}

	public virtual void Update()
	{
		float deltaTimeVal = Time.deltaTime;
		if (!(deltaTimeVal <= 0.0625f))
		{
			deltaTimeVal = 0.0625f;
		}
		// While a combo is open, the timer runs and the label text follows the hit count.
		if (currentHitComboCount >= 1)
		{
			comboTimer += deltaTimeVal;
			if (currentHitComboCount != lastHitComboCount)
			{
				textCombo.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("x", currentHitComboCount);
				lastHitComboCount = currentHitComboCount;
			}
			// With HIT_MIN_TIME at 1.5, a combo closes after 1.5 s with no new hit; closing a
			// 3-hit combo adds 1 to maxComboCount and raises maxHitComboCount to 3 if it was
			// lower.
			if (!(comboTimer < HIT_MIN_TIME))
			{
				if (currentHitComboCount > 0)
				{
					if (currentHitComboCount > 1)
					{
						maxComboCount += 1;
					}
					if (currentHitComboCount > maxHitComboCount)
					{
						maxHitComboCount = currentHitComboCount;
					}
					comboTimer = 0;
					currentHitComboCount = (lastHitComboCount = 0);
				}
			}
		}
		// A changed coin count rewrites the label text and shows the coin icon.
		if (coinsCollectedCount != lastCoinsCollectedCount)
		{
			textCoins.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, coinsCollectedCount);
			lastCoinsCollectedCount = coinsCollectedCount;
			eCoinRenderer.gameObject.SetActive(true);
		}
		if (showComboStat)
		{
			// The scale shrinks by 1 per second, so from 1.3 it drops below 1 after about 0.3 s;
			// it is then snapped to exactly 1 and the state moves to FADE.
			if (textComboState == SCALE_DOWN)
			{
				textComboTransform.localScale -= new Vector3(deltaTimeVal, deltaTimeVal, 0);
				if (!(textComboTransform.localScale.x >= START_X_SCALE))
				{
					textComboState = FADE;
					Vector3 comboStartScale = textComboTransform.localScale;
					comboStartScale.x = START_X_SCALE;
					textComboTransform.localScale = comboStartScale;
					comboStartScale = textComboTransform.localScale;
					comboStartScale.y = START_Y_SCALE;
					textComboTransform.localScale = comboStartScale;
				}
			}
			else if (textComboState == FADE)
			{
				// Scale shrinks from 1 to 0 over about 1 s while alpha falls 1.25 per second,
				// reaching 0 after 0.8 s.
				textComboTransform.localScale -= new Vector3(deltaTimeVal, deltaTimeVal, 0);
				float comboAlpha = textComboRenderer.material.color.a - deltaTimeVal * 1.25f;
				Color comboColor = textComboRenderer.material.color;
				comboColor.a = comboAlpha;
				textComboRenderer.material.color = comboColor;
				// A negative scale is snapped to 0, so the zero test below is met and the label is
				// hidden and set back to IDLE.
				if (!(textComboTransform.localScale.x >= 0))
				{
					Vector3 comboZeroScale = textComboTransform.localScale;
					comboZeroScale.x = 0;
					textComboTransform.localScale = comboZeroScale;
					comboZeroScale = textComboTransform.localScale;
					comboZeroScale.y = 0;
					textComboTransform.localScale = comboZeroScale;
				}
				if (textComboTransform.localScale.x == 0)
				{
					if (textComboTransform.localScale.y == 0)
					{
						showComboStat = false;
						textComboState = IDLE;
						textComboTransform.gameObject.SetActive(false);
					}
				}
			}
		}
		// Same scale-then-fade sequence as the combo label, with the coin icon mirroring the
		// label's scale.
		if (showCoinsStat)
		{
			if (textCoinsState == SCALE_DOWN)
			{
				textCoinsTransform.localScale -= new Vector3(deltaTimeVal, deltaTimeVal, 0);
				eCoinTransform.localScale = textCoinsTransform.localScale;
				if (!(textCoinsTransform.localScale.x >= START_X_SCALE))
				{
					textCoinsState = FADE;
					Vector3 coinsStartScale = textCoinsTransform.localScale;
					coinsStartScale.x = START_X_SCALE;
					textCoinsTransform.localScale = coinsStartScale;
					coinsStartScale = textCoinsTransform.localScale;
					coinsStartScale.y = START_Y_SCALE;
					textCoinsTransform.localScale = coinsStartScale;
				}
			}
			else if (textCoinsState == FADE)
			{
				textCoinsTransform.localScale -= new Vector3(deltaTimeVal, deltaTimeVal, 0);
				eCoinTransform.localScale = textCoinsTransform.localScale;
				float coinsAlpha = textCoinsRenderer.material.color.a - deltaTimeVal * 1.25f;
				Color coinsColor = textCoinsRenderer.material.color;
				coinsColor.a = coinsAlpha;
				textCoinsRenderer.material.color = coinsColor;
				if (!(textCoinsTransform.localScale.x >= 0))
				{
					Vector3 coinsZeroScale = textCoinsTransform.localScale;
					coinsZeroScale.x = 0;
					textCoinsTransform.localScale = coinsZeroScale;
					coinsZeroScale = textCoinsTransform.localScale;
					coinsZeroScale.y = 0;
					textCoinsTransform.localScale = coinsZeroScale;
				}
				if (textCoinsTransform.localScale.x == 0)
				{
					if (textCoinsTransform.localScale.y == 0)
					{
						showCoinsStat = false;
						textCoinsState = IDLE;
						textCoinsTransform.gameObject.SetActive(false);
						eCoinRenderer.gameObject.SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// A soft clear only zeroes the totals; a hard clear also disables this component and hides
	/// both labels and the icon.
	/// </summary>
	public virtual void Clear(bool soft)
	{
		if (!soft)
		{
			enabled = false;
			if (textComboTransform != null)
			{
				textComboTransform.gameObject.SetActive(false);
			}
			if (textCoinsTransform != null)
			{
				textCoinsTransform.gameObject.SetActive(false);
			}
			if (eCoinRenderer != null)
			{
				eCoinRenderer.gameObject.SetActive(false);
			}
		}
		currentScore = (lastScore = 0);
		maxComboCount = (maxHitComboCount = 0);
		enemiesKilledCount = (starsPickedCount = (coinsCollectedCount = 0));
		lastCoinsCollectedCount = 0;
	}

	/// <summary>
	/// With generateCombo, each hit multiplies the base score by the running hit count: a base of
	/// 10 on the third hit adds 30. Counters change in every loop state, but the label only
	/// restarts during play/update, where it is placed at newPos.
	/// </summary>
	public static void ComputeScore(int score, bool generateCombo, Vector3 newPos)
	{
		if (generateCombo)
		{
			currentHitComboCount += 1;
			int comboScore = score * currentHitComboCount;
			currentScore += comboScore;
			if (LoopHandler.loopMainState == LoopHandler.PLAY_STATE)
			{
				if (LoopHandler.loopSubState == LoopHandler.UPDATE_STATE)
				{
					comboTimer = 0;
					showComboStat = true;
					textComboState = SCALE_DOWN;
					textComboTransform.gameObject.SetActive(true);
					Vector3 comboScale = textComboTransform.localScale;
					comboScale.x = END_X_SCALE;
					textComboTransform.localScale = comboScale;
					comboScale = textComboTransform.localScale;
					comboScale.y = END_Y_SCALE;
					textComboTransform.localScale = comboScale;
					Color comboColor = textComboRenderer.material.color;
					comboColor.a = 1f;
					textComboRenderer.material.color = comboColor;
					textComboTransform.position = newPos;
				}
			}
		}
		else
		{
			// A non-combo score adds the flat value and leaves the combo untouched.
			currentScore += score;
		}
	}

	/// <summary>
	/// Restarts the coin label animation without changing any counter, and only during the
	/// play/update loop state.
	/// </summary>
	public static void ShowCoins()
	{
		if (LoopHandler.loopMainState == LoopHandler.PLAY_STATE)
		{
			if (LoopHandler.loopSubState == LoopHandler.UPDATE_STATE)
			{
				coinsTimer = 0;
				showCoinsStat = true;
				textCoinsState = SCALE_DOWN;
				textCoinsTransform.gameObject.SetActive(true);
				Vector3 coinsScale = textCoinsTransform.localScale;
				coinsScale.x = END_X_SCALE;
				textCoinsTransform.localScale = coinsScale;
				coinsScale = textCoinsTransform.localScale;
				coinsScale.y = END_Y_SCALE;
				textCoinsTransform.localScale = coinsScale;
				Color coinsColor = textCoinsRenderer.material.color;
				coinsColor.a = 1f;
				textCoinsRenderer.material.color = coinsColor;
			}
		}
	}

	/// <summary>
	/// Closes the current combo at once with the same bookkeeping Update does on timeout, then sets
	/// FADE. A label still on screen therefore fades from its current scale and skips SCALE_DOWN.
	/// </summary>
	public static void FlushComboStats()
	{
		if (currentHitComboCount > 0)
		{
			if (currentHitComboCount > 1)
			{
				maxComboCount += 1;
			}
			if (currentHitComboCount > maxHitComboCount)
			{
				maxHitComboCount = currentHitComboCount;
			}
		}
		comboTimer = 0;
		currentHitComboCount = (lastHitComboCount = 0);
		textComboState = FADE;
	}

	/// <summary>
	/// Runs the same steps as FlushComboStats: records the combo into the maximums, clears the hit
	/// count and timer, and sets the label state to FADE.
	/// </summary>
	public static void ResetCurrentHitsCombo()
	{
		if (currentHitComboCount > 0)
		{
			if (currentHitComboCount > 1)
			{
				maxComboCount += 1;
			}
			if (currentHitComboCount > maxHitComboCount)
			{
				maxHitComboCount = currentHitComboCount;
			}
		}
		comboTimer = 0;
		currentHitComboCount = (lastHitComboCount = 0);
		textComboState = FADE;
	}
}
