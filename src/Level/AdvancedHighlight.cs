/*
 * Adds a periodic light sweep to the base Highlight. While highlighted, every renderer gets
 * _advancedMaterial, and a coroutine waits a random time, moves the gradient offset from -10 to 10
 * over a series of frames, pauses, and restarts itself. The static ConcurrentGlows counter, shared
 * by every instance, limits how many sweeps run at once. _glow records whether this instance holds
 * a slot, so HideAdvancedMaterial and OnDisable give it back exactly once. Stopping the highlight
 * restores the base HighlightMaterial.
 */
using System.Collections;
using Belmera.Common.Localization;
using UnityEngine;

namespace Level {
/// <summary>
/// Явный рендер объектов с использованием затенения.
/// </summary>
public class AdvancedHighlight : Highlight {
    /// <summary>
    /// Raised when a sweep starts and lowered when it ends or is cut short. A sweep waits while
    /// more than three are running, so at most four run together.
    /// </summary>
    public static int ConcurrentGlows = 0;

    private static readonly int Offset = Shader.PropertyToID("_Offset");
    private static readonly int Opacity = Shader.PropertyToID("_Opacity");
    private static readonly int GradientTiling = Shader.PropertyToID("_Gradient_tiling");
    private static readonly int GradienOffset = Shader.PropertyToID("_Gradien_offset");
    private static readonly int Rotation = Shader.PropertyToID("_Rotation");
    private static readonly int Tiling = Shader.PropertyToID("_Tiling");

    /// <summary>
    /// Материал с затенением силуэта.
    /// </summary>
    [SerializeField] private Material _advancedMaterial;

    /// <summary>
    /// Рендер, значения ширины и высоты которого
    /// пойдут для определения размера затени.
    /// </summary>
    [SerializeField] private Renderer _boundingRenderer;

    /// <summary>
    /// Интенсивность затенения.
    /// </summary>
    [SerializeField] private float _gradientOpacity;

    /// <summary>
    /// Область распределения градиента.
    /// </summary>
    [SerializeField] private Vector2 _gradientTiling;

    /// <summary>
    /// Угол поворота градиента.
    /// </summary>
    [SerializeField] private float _gradientRotation;

    private Coroutine _glowCoroutine;
    private bool _glow;

    protected override void Awake()
    {
        base.Awake();
    }

    private void ShowAdvancedMaterial()
    {
        //Устанавливаем смещение

        var gradientOffset = new Vector4(0, -10, 0, 0);

        UpdateGlow(gradientOffset);

        // Glow replaces this handle on each restart, so HideAdvancedMaterial stops whichever loop
        // is current.
        _glowCoroutine = StartCoroutine(Glow());
    }

    private void HideAdvancedMaterial()
    {
        if (_glow) {
            ConcurrentGlows--;
            _glow = false;
        }
        
        StopCoroutine(_glowCoroutine);

        foreach (var spriteRenderer in Renderers) {
            spriteRenderer.material = HighlightMaterial;
        }
    }

    private void OnDisable()
    {
        // Deactivating or destroying the object stops a sweep before its own decrement.
        if (_glow) {
            ConcurrentGlows--;
            _glow = false;
        }
    }

    private IEnumerator Glow()
    {
        WaitForSeconds wait = new WaitForSeconds(15);
        WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

        // The first sweep starts 5 to 30 seconds after the highlight begins. Later ones start 20
        // to 30 seconds after the previous sweep ends.
        yield return new WaitForSeconds(Random.Range(5f, 30f));

        while (ConcurrentGlows > 3) {
            yield return wait;
        }

        // No yield lies between the limit check and the increment, so two instances cannot both
        // pass the check on the same count.
        ConcurrentGlows++;

        _glow = true;

        Vector4 gradientOffset = new Vector4(0, -10, 0, 0);

        // With steps of 0.4, the offset covers the 20 units from -10 to 10 in about 50 frames.
        while (gradientOffset.y < 10) {
            yield return waitForEndOfFrame;
            gradientOffset.y += 0.4f;
            UpdateGlow(gradientOffset);
        }

        _glow = false;

        ConcurrentGlows--;

        yield return new WaitForSeconds(Random.Range(20f, 30f));

        _glowCoroutine = StartCoroutine(Glow());
    }

    private void UpdateGlow(Vector4 gradientOffset)
    {
        foreach (var spriteRenderer in Renderers) {
            //устанавливаем шейдер с затенением силуэта

            spriteRenderer.material = _advancedMaterial;

            Bounds fullGlowBounds = _boundingRenderer.bounds;
            Bounds otherSpriteBounds = spriteRenderer.bounds;

            // Tiling is the sprite's size as a fraction of the bounding renderer, and offset
            // shifts the mask by the sprite's distance from the bounding centre. Example: with
            // bounds 4 by 2 centred at 0, a 2 by 1 sprite centred at x -1 gives tiling 0.5 and
            // offset.x = 0.25 - (0 - (-1)) / 2 * 0.5 = 0.
            Vector2 tiling = new Vector2(
                otherSpriteBounds.size.x / fullGlowBounds.size.x,
                otherSpriteBounds.size.y / fullGlowBounds.size.y);

            //определяем отступ и размер маски, вычисляя отклонение спрайтов
            //от центра "рамы"

            //вычисляем размер маски в относительных значениях
            spriteRenderer.material.SetVector(Tiling, tiling);

            Vector2 offset;
            offset.x = (1 - tiling.x) / 2;
            offset.y = (1 - tiling.y) / 2;
            offset.x -= (_boundingRenderer.bounds.center.x - otherSpriteBounds.center.x) / otherSpriteBounds.size.x *
                        tiling.x;
            offset.y -= (_boundingRenderer.bounds.center.y - otherSpriteBounds.center.y) / otherSpriteBounds.size.y *
                        tiling.y;

            //вычисляем отступ маски в относительных значениях
            spriteRenderer.material.SetVector(Offset, offset);

            spriteRenderer.material.SetFloat(Opacity, _gradientOpacity);
            spriteRenderer.material.SetVector(GradientTiling, _gradientTiling);
            spriteRenderer.material.SetVector(GradienOffset, gradientOffset);
            spriteRenderer.material.SetFloat(Rotation, _gradientRotation);
        }
    }

    protected override void StartHighlight()
    {
        base.StartHighlight();
        ShowAdvancedMaterial();
    }

    protected override void StopHighlight()
    {
        base.StopHighlight();
        HideAdvancedMaterial();
    }
}
}
