/*
 * Captures a render texture held by the main component into a new RGB24 texture, writes it to the
 * persistent data folder and hands the texture back to the caller. There are two fixed sources:
 * one per numbered save slot and one for the win screen. SetCom must be called before either
 * capture.
 */
using System.IO;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace proHappyBlockCut
{
    public class PictureHandle
    {
        private MainMono Com;
        public Texture2D SavePictrue(int index)
        {
            return __SavePictrue(index);
        }
        public Texture2D SaveWinPictrue()
        {
            return __SaveWinPictrue();
        }
        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }
        public void SetCom(MainMono com)
        {
            Com = com;
        }
        private Texture2D __SavePictrue(int index)
        {
            RenderTexture scr = Com.m_renGet;
            // ReadPixels copies from whichever render texture is active, so the source is made
            // active first.
            RenderTexture.active = scr;
            Texture2D tex = new Texture2D(scr.width, scr.height, TextureFormat.RGB24, false);
            tex.ReadPixels(new Rect(0, 0, scr.width, scr.height), 0, 0);
            // Apply uploads the read pixels to the GPU copy of the texture so it can be displayed.
            // EncodeToPNG works on the CPU-side pixels.
            tex.Apply();
            byte[] bytes = tex.EncodeToPNG();
            // One file per index. Saving the same index again overwrites the previous file.
            string path = Application.persistentDataPath + "/House" + index + ".jpg";

            File.WriteAllBytes(path, bytes);
            Debug.Log(string.Format("截屏了一张照片: {0}", path));
            return tex;
        }
        private Texture2D __SaveWinPictrue()
        {
            RenderTexture scr = Com.m_renWin;
            RenderTexture.active = scr;
            Texture2D tex = new Texture2D(scr.width, scr.height, TextureFormat.RGB24, false);
            tex.ReadPixels(new Rect(0, 0, scr.width, scr.height), 0, 0);
            tex.Apply();
            byte[] bytes = tex.EncodeToPNG();
            File.WriteAllBytes(Application.persistentDataPath + "/Win.jpg", bytes);
            return tex;
        }
        private void __RemoveAtAll()
        {
            
        }
    }
}
