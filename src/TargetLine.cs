/*
 * One target marker: its liquid type, and a scored band around its world y given as extents below
 * and above. DrinkTargets places it, calls SetTargetLine, and may then call
 * SetTargetLineAsReachingGlassEdge. Show and Hide tween width and alpha through iTween callbacks
 * named by string. Scoring falls linearly from 1 at the line to 0 at the band edge, bucketed when
 * the line reaches the glass edge.
 */
using UnityEngine;

public class TargetLine : MonoBehaviour
{
	private float minScoredLiquidLevel;
	private float maxScoredLiquidLevel;
	private SpriteRenderer spriteRenderer;
	public LiquidType liquidType;
	private float lineWidth;
	private bool upperLimitReachingToGlassEdge;
	
	private void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void SetTargetLine(LiquidType liquidType, float lineWidth, float lowerLiquidExtent, float upperLiquidExtent)
	{
		this.liquidType = liquidType;
		if (spriteRenderer == null)
		{
			spriteRenderer = GetComponent<SpriteRenderer>();
		}
		this.lineWidth = lineWidth;

		// The line colour is the liquidLine colour of this liquid in the global colour data.
		spriteRenderer.color = Globals.instance.liquidColorsDataManager.GetColorDataForLiquid(liquidType).liquidLine;

		ComputeMinAndMaxLiquidLevel(lowerLiquidExtent, upperLiquidExtent);
	}

	public void SetTargetLineAsReachingGlassEdge(float upperGlassEdge)
	{
		upperLimitReachingToGlassEdge = true;
		// This replaces the maximum set by SetTargetLine, using the current y, so the line must
		// already be positioned.
		maxScoredLiquidLevel = transform.position.y + upperGlassEdge;
	}

	public void ShowTargetLine()
	{
		LineAlphaTween(1);
		LineWidthTween(0);
		// iTween calls LineWidthTween by name each frame, growing the width from 0 to lineWidth
		// over 0.5 s. Alpha is set to 1 immediately.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", lineWidth, "onupdate", "LineWidthTween", "time", 0.5f));
	}

	public void HideTargetLine()
	{
		// This fades alpha from 1 to 0 over 0.4 s. The object is neither destroyed nor
		// deactivated.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "LineAlphaTween", "time", 0.4f));
	}

	private void LineAlphaTween(float alpha)
	{
		Color spriteColor = spriteRenderer.color;
		spriteColor.a = alpha;
		spriteRenderer.color = spriteColor;
	}

	private void ComputeMinAndMaxLiquidLevel(float lowerLiquidExtent, float upperLiquidExtent)
	{
		// The limits are fixed from the position at this call; moving the line later does not
		// shift them.
		minScoredLiquidLevel = transform.position.y - lowerLiquidExtent;
		maxScoredLiquidLevel = transform.position.y + upperLiquidExtent;
    }

	private void LineWidthTween(float value)
	{
		Vector2 size = spriteRenderer.size;
		size.x = value;
		spriteRenderer.size = size;
	}

	public bool IsLiquidLevelAboveScoredRange(float liquidLevel)
	{
		// The comparison is strict, so a level exactly on a limit counts as inside.
		if(liquidLevel > maxScoredLiquidLevel)
		{
			return true;
		}
		return false;
	}

	public bool IsLiquidLevelBelowScoredRange(float liquidLevel)
	{
		if(liquidLevel < minScoredLiquidLevel)
		{
			return true;
		}
		return false;
	}

	public float GetScoreOfLiquidLevel(float liquidLevel)
	{
		// abs of targetline and real liquid level
		float distanceFromLine = Mathf.Abs(transform.position.y - liquidLevel);

		float normalizer = 0; // defines which treshold should be used to compute score
		// The upper extent scales levels above the line and the lower extent those below. Example:
		// line at 1.0, max 1.2, level 1.05 gives 1 - 0.05 / 0.2 = 0.75.
		if(liquidLevel > transform.position.y)
		{
			normalizer = maxScoredLiquidLevel - transform.position.y;
		}
		else
		{
			normalizer = transform.position.y - minScoredLiquidLevel;
		}

		float targetValue = 1 - distanceFromLine / normalizer;

		// Levels beyond the band score 0 rather than going negative.
		if(targetValue < 0)
		{
			targetValue = 0;
		}

		// if upper limit has been changed - line reach to glass edge
		if(upperLimitReachingToGlassEdge)
		{
			targetValue = AidScoreReachingGlassEdge(targetValue);
		}

		return targetValue;
	}

	private float AidScoreReachingGlassEdge(float score)
	{
		// Buckets the score: 0.4 or less becomes 0.5, up to 0.8 becomes 0.8, and above that
		// becomes 1. Even 0 ends at 0.5. Example: 0.75 becomes 0.8.
		if (score <= 0.4f)
		{
			score = 0.5f;
		}
		else if(score <= 0.8f)
		{
			score = 0.8f;
		}
		else
		{
			score = 1f;
		}

		return score;
	}
}
