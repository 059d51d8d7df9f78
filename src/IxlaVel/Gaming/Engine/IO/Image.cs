using UnityEngine;

namespace IxlaVel.Gaming.Engine.IO
{
    public static class Image
    {
        // A texture holding the image file's bytes; null when the file is missing.
        public static Texture2D LoadTextrure(string path)
        {
            if (!System.IO.File.Exists(path))
                return null;
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(System.IO.File.ReadAllBytes(path));
            return texture;
        }
    }
}
