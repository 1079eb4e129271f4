/*
 * Fits a camera's viewport to a 3:2 area centred on the screen, with letterbox or pillarbox bars.
 */
using UnityEngine;

public class CameraUtility 
{
	private const float GAME_SCREEN_WIDTH  = 960.0f;
	private const float GAME_SCREEN_HEIGHT = 640.0f;
	
	public static void setupCamera()
	{
	}

	public static void calcAspect(Camera pCamera)
	{
		if(pCamera != null)
		{
			float targetRatio = 1.5f;
			float windowAspect = Screen.width / (float)Screen.height;

			// A value below 1 means the screen is taller than 3:2: at 1024x768, 1.333/1.5 gives
			// 0.889, so the view is 0.889 high at y 0.056.
			float scaleHeight = windowAspect / targetRatio;

			Rect rect;
			rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

			if(scaleHeight < 1.0f)
			{
				rect.x      = 0.0f;
				rect.width  = 1.0f;
				rect.y      = (1.0f - scaleHeight) / 2.0f;
				rect.height = scaleHeight;
			}
			else
			{
				// Wider screens are pillarboxed: at 1280x720 the inverse is 0.844, used as the
				// width at x 0.078.
				scaleHeight = 1.0f/scaleHeight;
				
				rect.x      = (1.0f - scaleHeight) / 2.0f;
				rect.width  = scaleHeight;
				rect.y      = 0.0f;
				rect.height = 1.0f;
			}
			pCamera.rect = rect;
		}
	}
}
