/*
 * Fades a renderer's "_TintColor" in and out over about one second, and turns the renderer off
 * after a fade-out. FadeOn and FadeOff only set the start and end colours and reset the shared
 * timer. A single FadeMaterial coroutine, guarded by routineActive, does the blending. A call made
 * during a running fade therefore retargets that fade rather than starting a second coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterShadow : MonoBehaviour 
{
        Renderer m_Renderer;
        const float fadeSpeed = 1f;
        float fadeTimer = 0;
        Color colorStart;
        Color colorEnd;
        /// <summary>
        /// Captured once in Awake; every FadeOn fades back to this full tint.
        /// </summary>
        Color colorBase;

        bool routineActive = false;
        bool renderOffOnComplete = false;

        void Awake() 
	{
		this.m_Renderer = GetComponent<Renderer>();
                this.colorBase = m_Renderer.material.GetColor("_TintColor");
        }
        public void FadeOn()
        {
                if (m_Renderer == null)
                {
                        return;
                }
                colorStart = m_Renderer.material.GetColor("_TintColor");
                // Starts from the current tint with zero alpha, so the fade-in begins invisible.
                colorStart.a = 0f;
                colorEnd = colorBase;

                m_Renderer.enabled = true;
                m_Renderer.material.SetColor("_TintColor", colorStart);
                renderOffOnComplete = false;
                // Zeroing the timer makes an already running coroutine restart from the new start
                // colour.
                fadeTimer = 0f;
                if (!routineActive)
                {
                        StartCoroutine(FadeMaterial());
                        routineActive = true;
                }
        }


        public void FadeOff()
        {
                // Starts from whatever tint is showing now, so a fade-out issued mid fade-in does
                // not jump.
                colorStart = m_Renderer.material.GetColor("_TintColor");
                colorEnd = colorStart;
                colorEnd.a = 0f;
                fadeTimer = 0f;
                renderOffOnComplete = true;
                if (!routineActive)
                {
                        StartCoroutine(FadeMaterial());
                        routineActive = true;
                }
        }

        IEnumerator FadeMaterial()
        {
                while (fadeTimer < 1f)
                {
                        // With fadeSpeed 1 the timer reaches 1 after one second of frame time, for
                        // example about 60 steps at 60 fps.
                        fadeTimer = Mathf.Clamp01(fadeTimer + Time.deltaTime * fadeSpeed);
                        m_Renderer.material.SetColor("_TintColor", Color.Lerp(colorStart, colorEnd, fadeTimer));
                        yield return null;
                }

                // Uses the latest request, so a FadeOn issued during a fade-out keeps the renderer
                // enabled.
                m_Renderer.enabled = !renderOffOnComplete;
                routineActive = false;
        }

}
