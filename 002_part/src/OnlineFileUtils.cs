/*
 * Loads images from URLs as sprites. Each file is downloaded into the hotfix download directory,
 * read back from disk and decoded into a texture. handler receives null when the download or the
 * decoding fails.
 */
using System;
using System.IO;
using UnityEngine;

/**
	线上资源工具类
*/
public static class OnlineFileUtils
{
    private static string savePath
    {
        get
        {
            return Hotfix.downloadedPath;
        }
    }

	/**
	   加载线上图片
	*/
	public static void LoadSprite (string url, Action<Sprite> handler)
	{
        Game.HttpManager.Download(url, savePath, (bool ok, string filePath)=>{
            if (!ok)
            {
                handler(null);
                return;
            }
            // LoadImage resizes the zero-size texture to the image's dimensions, and Vector2.zero
            // puts the sprite's pivot at its bottom-left corner.
            Texture2D texture = new Texture2D(0, 0, TextureFormat.RGBA32, false);
            byte[] bytes = File.ReadAllBytes(filePath);
            if (texture.LoadImage(bytes))
            {
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                handler(sprite);
            }
            else
            {
                handler(null);
            }
        });
	}
}
