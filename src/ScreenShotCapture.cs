/*
 * Captures the screen once the frame has rendered, gives the full-size image to captureFinish as a
 * sprite, and saves a quarter-size PNG named Level_<index>.png under
 * persistentDataPath/screenshot. Shrinking goes through ThreadedScale, which keeps one job's
 * source pixels, output buffer and ratios in static fields. It hands bands of output rows to
 * worker threads and to the calling thread. It then waits until all of them have counted
 * themselves done and resizes the texture in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Threading;

public class ScreenShotCapture : StartScene.Singleton<ScreenShotCapture>
{
	public CaptureFinishDel captureFinish;
	static Color[] texColors;
	static Color[] newColors;
	static int w;
	static float ratioX;
	static float ratioY;
	static int w2;
	static int finishCount;
	static Mutex mutex;
	public static string path;
	private Texture2D mTexture;
	private int zipRate = 4;
	void Start()
	{
		// StartScreenShot and zipAndSave build file names from path, so they depend on this Start
		// having run.
		path = Application.persistentDataPath + "/screenshot/";
	}

	public void StartScreenShot(int levelIndex)
	{
		
		if (!Directory.Exists (path)) {
			Directory.CreateDirectory (path);
		}
		var filename = path + "Level_" + levelIndex.ToString() + ".png";
        StartCoroutine(CaptureByRect(new Rect(0, 0, Screen.width, Screen.height), filename));
      
	}
	IEnumerator CaptureByRect(Rect mRect, string mFileName)
	{
		// Waits until rendering finishes so that ReadPixels copies the completed frame.
		yield return new WaitForEndOfFrame();
		this.mTexture = new Texture2D((int)mRect.width, (int)mRect.height, TextureFormat.RGB24, false);
		this.mTexture.ReadPixels(mRect, 0, 0);
		this.mTexture.Apply();
		
		Sprite _sprite = Sprite.Create(mTexture, new Rect(0, 0, mTexture.width, mTexture.height), new Vector2(0.5f, 0.5f));
		// captureFinish must be set before capture; it gets the full-size sprite.
		captureFinish(_sprite);

		// Scales a copy so the sprite keeps the full-size texture.
		Texture2D zipTexture = new Texture2D(mTexture.width, mTexture.height, TextureFormat.RGB24, false);
		Graphics.CopyTexture(this.mTexture, zipTexture);
		// For example, 1080x1920 with zipRate 4 becomes 270x480.
		ScalePoint(zipTexture, Screen.width / zipRate, Screen.height / zipRate);//缩放到原比例的0.25
		byte[] _bytes = zipTexture.EncodeToPNG();
		File.WriteAllBytes (mFileName, _bytes);
		
	}

	/// <summary>
	/// The same shrink-and-save as the end of CaptureByRect, for a texture the caller already has
	/// and without the captureFinish callback.
	/// </summary>
	public void zipAndSave(int levelIndex,Texture2D saveTexture){
		Texture2D tempTexture = new Texture2D(saveTexture.width, saveTexture.height, TextureFormat.RGB24, false);
		Graphics.CopyTexture (saveTexture, tempTexture);
		var filename = path + "Level_" + levelIndex.ToString() + ".png";
		ScalePoint (tempTexture, Screen.width/zipRate, Screen.height/zipRate);
		byte[] _bytes = tempTexture.EncodeToPNG();
		File.WriteAllBytes (filename, _bytes);
	}

	private static void ScalePoint(Texture2D tex, int newWidth, int newHeight)
	{
		ThreadedScale(tex, newWidth, newHeight, false);
	}

	private static void ScaleBilinear(Texture2D tex, int newWidth, int newHeight)
	{
		ThreadedScale(tex, newWidth, newHeight, true);
	}

	private static void ThreadedScale(Texture2D tex, int newWidth, int newHeight, bool useBilinear)
	{
		// GetPixels is row-major from the bottom row, so pixel (x,y) sits at y*width + x;
		// newColors uses the same layout at the new width.
		texColors = tex.GetPixels();
		newColors = new Color[newWidth * newHeight];
		if (useBilinear)
		{
			// For 1080 to 270, bilinear uses (width-1)/newWidth = 1079/270 ≈ 3.996 source pixels
			// per output pixel, while point sampling uses width/newWidth = 4.
			ratioX = 1.0f / ((float)newWidth / (tex.width - 1));
			ratioY = 1.0f / ((float)newHeight / (tex.height - 1));
		}
		else
		{
			ratioX = ((float)tex.width) / newWidth;
			ratioY = ((float)tex.height) / newHeight;
		}
		w = tex.width;
		w2 = newWidth;
		// There is at most one band per output row. 480 rows on 8 cores gives a slice of 60: the
		// workers take rows 0-59 through 360-419 and the caller takes 420-479, so any remainder
		// lands in the caller's band.
		var cores = Mathf.Min(SystemInfo.processorCount, newHeight);
		var slice = newHeight/cores;

		finishCount = 0;
		if (mutex == null)
		{
			mutex = new Mutex(false);
		}
		if (cores > 1)
		{
			int i = 0;
			ThreadData threadData;
			for (i = 0; i < cores-1; i++)
			{
				threadData = new ThreadData(slice * i, slice * (i + 1));
				ParameterizedThreadStart ts = useBilinear ? new ParameterizedThreadStart(BilinearScale) : new ParameterizedThreadStart(PointScale);
				Thread thread = new Thread(ts);
				thread.Start(threadData);
			}
			threadData = new ThreadData(slice * i, newHeight);
			if (useBilinear)
			{
				BilinearScale(threadData);
			}
			else
			{
				PointScale(threadData);
			}
			// The cores-1 workers and the caller each increment finishCount once, so the loop ends
			// when every band has been written.
			while (finishCount < cores)
			{
				Thread.Sleep(1);
			}
		}
		else
		{
			// With one core the caller scales every row itself, and no wait is needed.
			ThreadData threadData = new ThreadData(0, newHeight);
			if (useBilinear)
			{
				BilinearScale(threadData);
			}
			else
			{
				PointScale(threadData);
			}
		}
		// Resize sets the new dimensions, and SetPixels fills them with newColors, whose length
		// newWidth*newHeight matches.
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(newColors);
		tex.Apply();
	}

	public static void BilinearScale(System.Object obj) {
		ThreadData threadData = (ThreadData)obj;
		for (var y = threadData.start; y < threadData.end; y++)
		{
			// Blends the four source pixels around (x*ratioX, y*ratioY). For x=10 with ratioX
			// 3.996, xFloor is 39 and the weight toward column 40 is 0.96. The two row blends are
			// then mixed by the y fraction.
			int yFloor = (int)Mathf.Floor(y * ratioY);
			var y1 = yFloor * w;
			var y2 = (yFloor + 1) * w;
			var yw = y * w2;

			for (var x = 0; x < w2; x++)
			{
				int xFloor = (int)Mathf.Floor(x * ratioX);
				var xLerp = x * ratioX - xFloor;
				newColors[yw + x] = ColorLerpUnclamped(ColorLerpUnclamped(texColors[y1 + xFloor], texColors[y1 + xFloor + 1], xLerp),
					ColorLerpUnclamped(texColors[y2 + xFloor], texColors[y2 + xFloor + 1], xLerp),
					y * ratioY - yFloor);
			}
		}
		// The mutex keeps concurrent increments of finishCount from being lost.
		mutex.WaitOne();
		finishCount++;
		mutex.ReleaseMutex();
	}

	private static void PointScale(System.Object obj)
	{
		ThreadData threadData = (ThreadData)obj;
		for (var y = threadData.start; y < threadData.end; y++)
		{
			// Reads the source pixel at the truncated scaled position: with ratio 4, output (10,5)
			// reads source row 20, column 40.
			var thisY = (int)(ratioY * y) * w;
			var yw = y * w2;
			for (var x = 0; x < w2; x++)
			{
				newColors[yw + x] = texColors[(int)(thisY + ratioX * x)];
			}
		}
		mutex.WaitOne();
		finishCount++;
		mutex.ReleaseMutex();
	}

	/// <summary>
	/// A per-channel linear mix with no clamping of value.
	/// </summary>
	private static Color ColorLerpUnclamped(Color c1, Color c2, float value)
	{
		return new Color(c1.r + (c2.r - c1.r) * value,
				  c1.g + (c2.g - c1.g) * value,
				   c1.b + (c2.b - c1.b) * value,
				  c1.a + (c2.a - c1.a) * value);
	}

	/// <summary>
	/// The half-open band of output rows [start, end) handled by one thread.
	/// </summary>
	private class ThreadData
	{
		public int start;
		public int end;
		public ThreadData(int s, int e)
		{
			start = s;
			end = e;
		}
	}
}
