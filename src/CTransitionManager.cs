using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen image that uncovers a freshly loaded scene.
/// </summary>
public class CTransitionManager : CSingleton<CTransitionManager>
{
    public Image _image;
    public float _fadeTime = 0.5f;

    public void FadeOut()
    {
        Color opaque = _image.color;
        opaque.a = 1.0f;
        _image.color = opaque;
        StartCoroutine(CSingleton<CCanvasManager>.Inst.FadeOut(_image, _fadeTime));
    }
}
