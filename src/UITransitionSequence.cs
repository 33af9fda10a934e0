using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UITransitionSequence : MonoBehaviour
{
    [Serializable]
    public class UITransitionSequenceElement
    {
        public UITransitionElement[] activateElements;
        public UITransitionElement[] deactivateElements;
        /// <summary>
        /// Not read anywhere in this class. Every step waits for a click.
        /// </summary>
        public bool allowAutoComplete = true;
        public float autoCompleteTime = 4;
    }
    public UITransitionSequenceElement[] sequence;



    protected UnityEngine.UI.Graphic[] graphics;	//Reference to all childrens' graphic components. We use this in transitions for turning on and off all graphics at once, saving effort for the artist since s/he only has to toggle the top level object.
    protected Renderer[] renders;	//Reference to all childrens' renderer components. We use this in transitions for turning on and off all graphics at once, saving effort for the artist since s/he only has to toggle the top level object.

    /// <summary>
    /// Child elements of this transition, including subgroups.
    /// </summary>
    UITransitionElement[] elements;
    public UIButtonSimpleAnim skipIntroButton;
    public UITransitionElement skipIntroTransition;
    bool skipActive;
    float lastSkipActiveTime;
    
    protected virtual void Awake()
    {
        elements = GetComponentsInChildren<UITransitionElement>();
        for (int i = 0; i < elements.Length; i++)
        {
            // Elements get a null parent here. Init overrides must not rely on it.
            elements[i].Init( null );
        }
		
		graphics = GetComponentsInChildren<UnityEngine.UI.Graphic>();
		renders = GetComponentsInChildren<Renderer>();

        // Children start hidden until ActivateFirstPanel or Activate shows them.
        SetGraphicsEnabled( false );

        //note that i don't unsubscribe because both objects are on the same canvas, so they're both getting turned off and on at the same time
        if( skipIntroButton )
        {
            // Enter and exit record the time, which allows a short grace window in PlaySequence.
            skipIntroButton.enterEvents += OnEnterSkipButton;
            skipIntroButton.exitEvents += OnExitSKipButton;
        }
    }

    public void ActivateFirstPanel( )
    {
        SetGraphicsEnabled( true );
        // The sequence must have at least one step. PlaySequence replays step 0 afterwards.
        for( int i = 0; i < sequence[0].activateElements.Length; i++ )
        {
            // Activate is called on every element without checking skipActivate.
            sequence[0].activateElements[i].Activate();
        }
        for( int i = 0; i < sequence[0].deactivateElements.Length; i++ )
        {
            sequence[0].deactivateElements[i].Deactivate();
        }
    }

    public void Activate(Action onCompleteAction = null )
    {
        StartCoroutine( PlaySequence(onCompleteAction) );
    }

    /// <summary>
    /// Handles enabling and disabling all graphics and renderers for the children of this transition, including subgroups. This way you only need to disable a single object and have it disable all graphics, no iterating or faffing about. Useful for when there may be additive effects or blends, etc.
    /// </summary>
    internal virtual void SetGraphicsEnabled( bool on )
    {
        foreach( Graphic graphic in graphics )  //Go through all graphics...
        {
            if( graphic && !graphic.CompareTag( "Ignore" ) )  //If we found a valid graphic on one of the children, and the graphics component isn't tagged "Ignore"...
            {
                graphic.enabled = on; //Turn it off or on, according to argument
            }
        }

        foreach( Renderer render in renders )  //Go through all renderers, as above
        {
            if( render && !render.CompareTag( "Ignore" ) )
            {
                render.enabled = on;   //Turn it off or on
            }
        }
    }

    IEnumerator PlaySequence(Action onCompleteAction)
    {
        // This does not run ActivateFirstPanel, so step 0 is driven by the loop below.
        SetGraphicsEnabled( true );

        int sequenceIndex = 0;
        while( sequenceIndex < sequence.Length )
        {
            // Every listed element is called whatever its skip flags. Its own CanActivate and
            // CanDeactivate checks still apply.
            for( int a = 0; a < sequence[sequenceIndex].activateElements.Length; a++ )
            {
                sequence[sequenceIndex].activateElements[a].Activate();
            }

            for( int a = 0; a < sequence[sequenceIndex].deactivateElements.Length; a++ )
            {
                sequence[sequenceIndex].deactivateElements[a].Deactivate();
            }

            bool mouseClicked = false;
            while( !mouseClicked )
            {
                // GetMouseButtonUp is true only on the release frame, so it is polled once per
                // frame. The yield keeps one release from advancing two steps.
                mouseClicked = Input.GetMouseButtonUp( 0 );
                yield return null;
            }

            //after first click enable skipIntroButton
            if (skipIntroTransition && !skipIntroTransition.isActive)
            {
                skipIntroTransition.Activate();
            }

            //after second click check if skip state has been activated
            if( skipActive || ( Time.time - lastSkipActiveTime ) < 0.2f )   //hand holding a bit here, since again they did technically click on it, so mark it that they pressed it, as long as it's been in the last 0.2 seconds
            {
                // This assumes skipIntroTransition is assigned whenever the skip button can raise
                // enter events.
                skipIntroTransition.Deactivate();
                // Jumping past the end ends the loop and goes straight to the completion callback.
                sequenceIndex = sequence.Length;
            }
            else
            {
                sequenceIndex++;
            }
            // This one-frame wait keeps the same release from being read again by the next step.
            yield return null;
        }
        // The callback runs after a skip as well as after normal completion.
        if( onCompleteAction != null )
        {
            onCompleteAction();
        }
    }

    void OnEnterSkipButton()
    {
        skipActive = true;
        lastSkipActiveTime = Time.time;
    }

    void OnExitSKipButton()
    {
        skipActive = false;
        lastSkipActiveTime = Time.time;
    }
}
