/*
 * Captures what a camera renders as a Texture2D. `GetpixelsScreen` redirects the camera into a
 * fresh screen-sized render texture and arms a one-shot flag. Unity calls `OnPostRender` after the
 * camera has drawn, and there the frame is read from the active render target into a new texture
 * and passed to the stored callback. The flag is then cleared, so each request yields one capture.
 * Each request replaces the render texture and destroys the old one, so a texture obtained earlier
 * through `Render` is no longer valid.
 */
using System;
using UnityEngine;

public class CameraShare : MonoBehaviour
{
    #region PUBLIC_MEMBERS
    #endregion

    #region PRIVATE_MEMBERS

    /// <summary>
    /// Set by GetpixelsScreen and cleared after one capture in OnPostRender.
    /// </summary>
    bool m_capture = false;
    [SerializeField] Camera m_camera;
    RenderTexture m_render;
    Action<Texture2D> m_callback;
    Action m_animCallback;

    #endregion

    #region PUBLIC_METHODS

    public RenderTexture Render
    {
        get 
        {
            return m_render;
        }
    }

    /// <summary>
    /// The camera renders into a new screen-sized texture from here on, and the previous one is
    /// destroyed; the callback receives the new one at once.
    /// </summary>
    public void CameraRenderTexture(Action<RenderTexture> callback)
    {
        if (m_render != null)
            Destroy(m_render);
        m_render = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
        m_render.dimension = UnityEngine.Rendering.TextureDimension.Tex2D;
        m_camera.targetTexture = m_render;
        callback(m_render);
    }

    public void GetpixelsScreen(Action<Texture2D> callback)
    {
        CameraRenderTexture((RenderTexture resutl) =>
            {
                // The flag and the callback are set right away, because CameraRenderTexture
                // invokes its callback synchronously.
                m_capture = true;
                m_callback = callback;
            });
    }

    #endregion

    #region PRIVATE_METHODS

    private void OnPostRender()
    {
        if (m_capture == true)
        {
            // A new Texture2D is allocated per capture, and the receiving callback holds the only
            // reference to it.
            Texture2D renderSprite = new Texture2D(m_render.width, m_render.height);
            // Reads the camera's pixel rectangle from the currently active render target into the
            // texture's bottom-left corner.
            renderSprite.ReadPixels(m_camera.pixelRect, 0, 0);
            renderSprite.Apply();
            m_camera.targetTexture = m_render;
            if (m_callback != null)
                m_callback(renderSprite);
            m_capture = false;
        }
    }

    #endregion
}
