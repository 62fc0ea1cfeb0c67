// Stand-in for the Unity engine: screen, camera, textures and sprites. Nothing is rendered: the framebuffer is the
// screen's size, filled with the main camera's background colour. PNG goes through StbImageWriteSharp and StbImageSharp.
using System;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed sizes that the host may set, where Unity reports the real screen's size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f);
        public RenderTexture targetTexture;

        /// <summary>
        /// Takes the first enabled Camera found, whatever its tag, where Unity looks for an enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => (Camera)FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).enabled);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Treats the camera as orthographic, unrotated and covering the whole screen; Unity
            // also handles perspective cameras and viewport rectangles.
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (p.x - Screen.width / 2f) * unit, eye.y + (p.y - Screen.height / 2f) * unit, eye.z + p.z);
        }

        public void Render()
        {
            if (targetTexture != null) targetTexture.fill = backgroundColor;
        }

        internal static Color Framebuffer => RenderTexture.active?.fill ?? main?.backgroundColor ?? Color.black;
    }

    public class RenderTexture : Object
    {
        public static RenderTexture active;
        internal Color fill = Color.black;
        public RenderTexture(int width, int height, int depth) { }
    }

    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture2D : Object
    {
        Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        /// <summary>
        /// format and mipChain are ignored; every texture holds Color values.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = false) => Resize(width, height);

        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
        public void Apply() { }
        public bool Resize(int newWidth, int newHeight)
        {
            width = newWidth;
            height = newHeight;
            pixels = new Color[newWidth * newHeight];
            return true;
        }

        /// <summary>Copies a rectangle of the active render target (or the screen) to (x, y).</summary>
        public void ReadPixels(Rect source, int x, int y)
        {
            Color fill = Camera.Framebuffer;
            for (int row = 0; row < (int)source.height && y + row < height; row++)
                for (int col = 0; col < (int)source.width && x + col < width; col++)
                    pixels[(y + row) * width + x + col] = fill;
        }

        public byte[] EncodeToPNG()
        {
            byte[] data = new byte[width * height * 4];
            for (int row = 0; row < height; row++)
                for (int col = 0; col < width; col++)
                {
                    // Unity's rows go bottom-up, PNG's top-down.
                    Color c = pixels[(height - 1 - row) * width + col];
                    int i = (row * width + col) * 4;
                    data[i] = ToByte(c.r);
                    data[i + 1] = ToByte(c.g);
                    data[i + 2] = ToByte(c.b);
                    data[i + 3] = ToByte(c.a);
                }
            using MemoryStream stream = new MemoryStream();
            new ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            Resize(image.Width, image.Height);
            for (int row = 0; row < height; row++)
                for (int col = 0; col < width; col++)
                {
                    int i = (row * width + col) * 4;
                    pixels[(height - 1 - row) * width + col] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
                }
            return true;
        }

        static byte ToByte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255);
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// rect and pivot are ignored, so the sprite always covers the whole texture, where Unity
        /// crops it to rect.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
    }

    public static class Graphics
    {
        public static void CopyTexture(Texture2D src, Texture2D dst) => dst.SetPixels(src.GetPixels());
    }

    public static class ScreenCapture
    {
        /// <summary>Writes the framebuffer as a PNG at the end of the frame, as Unity does.</summary>
        public static void CaptureScreenshot(string filename)
        {
            Engine.endOfFrame.Add(() =>
            {
                Texture2D shot = new Texture2D(Screen.width, Screen.height);
                shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
                File.WriteAllBytes(filename, shot.EncodeToPNG());
            });
        }
    }
}
