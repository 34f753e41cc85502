/*
 * Places its object at a side, corner or the centre of the orthographic camera's visible area, and
 * can scale it to fit the height left between two margins. Update waits until Start has run, falls
 * back to the main camera, calls UpdatePosition, and in play mode with runOnlyOnce switches the
 * component off after that first placement. Screen resizes reported by ScreenManager call Update
 * directly, so a component that has switched itself off is still placed again.
 */
using UnityEngine;

/// <summary>
/// Anchors the object to the camera. Can be extended to be relative to panel instead.
/// </summary>

[AddComponentMenu("IXRIVEX/RESOLUTION/CameraAnchor")]
[ExecuteInEditMode]
public class CameraAnchor : MonoBehaviour
{
	public enum AnchorSide
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}
	
	public enum StretchType
	{
		none,
		stretch,
		fix,
	}
	
    public delegate void RepaintAction();
    public event RepaintAction WantRepaint;
    
	public Camera		camera;
	public AnchorSide	side = AnchorSide.Center;
	public StretchType	stretchType;
	/// <summary>
	/// When true, placement happens once in play mode and afterwards only on a resize; in edit mode
	/// Update keeps placing every frame because the component is never switched off there.
	/// </summary>
	public bool			runOnlyOnce = true;
	public Vector2		relativeOffset = Vector2.zero;
	public Vector2		pixelOffset = Vector2.zero;
	public float		topMarginPixel = 0.0f;
    public float		bottomMarginPixel = 0.0f;
	public int			pixelHeight = 0;
	 
	Transform mTrans;
	bool mStarted;
	Rect mRect = new Rect();

	void Awake ()
	{
		mTrans = transform;
		ScreenManager.onScreenResize += ScreenSizeChanged;
    }

	void OnDestroy ()
	{
		ScreenManager.onScreenResize -= ScreenSizeChanged;
    }

	void ScreenSizeChanged ()
	{
		if (mStarted && runOnlyOnce)
		{
			// Update is called directly rather than re-enabling the component, so runOnlyOnce
			// still holds after this extra placement.
			Update();
    }
    }

	void Start ()
	{
		mStarted = true;
    }

	void Update ()
	{
		if ( !mStarted )
		{
			return;
    }
    
        if ( camera == null )
		{
			camera = Camera.main;
    }
    
		if ( camera == null )
		{
			return;
    }
		UpdatePosition();
		if ( runOnlyOnce && Application.isPlaying )		
	    {
			enabled = false;
	    }
	}

	public void UpdatePosition()
	{
		float ratio = (float)Screen.width / Screen.height;

        // The visible area is rebuilt from orthographicSize around the world origin, not the
        // camera's position; size 5 at 1920x1080 gives x from -8.89 to 8.89 and y from -5 to 5.
        mRect.yMin = -camera.orthographicSize;
        mRect.xMin = -camera.orthographicSize * ratio;
        mRect.yMax = -mRect.yMin;
        mRect.xMax = -mRect.xMin;
        
		float cx = (mRect.xMin + mRect.xMax) * 0.5f;
		float cy = (mRect.yMin + mRect.yMax) * 0.5f;
		Vector3 v = new Vector3(cx, cy, mTrans.position.z);

		if (side != AnchorSide.Center) 
		{
			if ( side == AnchorSide.Right	||
				side == AnchorSide.TopRight ||
				side == AnchorSide.BottomRight ) 
			{ 
				v.x = mRect.xMax;
			}
			else if ( side == AnchorSide.Top	||
					side == AnchorSide.Center ||
					side == AnchorSide.Bottom ) 
			{
				v.x = cx;
			}
			else 
			{
				v.x = mRect.xMin;
			}

			if (side == AnchorSide.Top		||
				side == AnchorSide.TopRight ||
				side == AnchorSide.TopLeft ) 
			{
				v.y = mRect.yMax;
			}
			else if (	side == AnchorSide.Left	||
						side == AnchorSide.Center ||
						side == AnchorSide.Right ) 
			{
				v.y = cy;
			}
			else 
			{
				v.y = mRect.yMin;
			}
		}

		float w = mRect.width;
		float h = mRect.height;
		// Pixel offsets are converted through world units per pixel: a 17.78-wide area on a
		// 1920-pixel screen turns pixelOffset.x 100 into 0.93, while relativeOffset is a fraction
		// of the whole width or height.
		v.x += pixelOffset.x * (w / Screen.width) + relativeOffset.x * w;
		v.y += pixelOffset.y * (h / Screen.height) + relativeOffset.y * h;
		if (mTrans.position != v) 
		{
			mTrans.position = v;
		}

		// Scale is reset on every call, so repeated calls don't compound it.
		mTrans.localScale = Vector3.one;
		if (stretchType != StretchType.none) 
		{
			// Margins are converted from design pixels to world units through ScreenManager's
			// default height and size; with DefaultHeight 960 and DefaultSize 4.8, 100 pixels
			// become 1.0.
			float hT = topMarginPixel / ScreenManager.Instance.DefaultHeight * ScreenManager.Instance.DefaultSize * 2.0f;
			float hB = bottomMarginPixel / ScreenManager.Instance.DefaultHeight * ScreenManager.Instance.DefaultSize * 2.0f;
			float fH = (float)pixelHeight / ScreenManager.Instance.DefaultHeight * ScreenManager.Instance.DefaultSize * 2.0f;
			float rH = h - hB - hT;
			if (stretchType == StretchType.fix) 
			{
				// fix shrinks uniformly only when the room between the margins is smaller than
				// pixelHeight in world units, so 8 against 10 gives 0.8, and it never enlarges;
				// stretch scales y alone and can go above 1.
				if (rH < fH)
					mTrans.localScale = new Vector3(rH / fH, rH / fH, 1);
				}
			else if( stretchType == StretchType.stretch )
			{
				mTrans.localScale = new Vector3(1, rH / fH, 1);
			}
		}
	}
}
