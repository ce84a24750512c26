/*
 * Shows progress across a row of circles by moving each material's texture offset vertically.
 * StartTiming marks circles before the index as filled, those after as inactive, starts the
 * indexed one empty and enables the component. Update then scrolls that circle toward the maximum
 * offset each frame until the timer reaches the duration. Pausing toggles the enabled flag, which
 * halts or resumes Update.
 */
using UnityEngine;

public class TongueTwisterCircles : CService<TongueTwisterCircles>
{
    private const float inactiveOffset = -0.5f;
    private const float minActiveOffset = 0f;
    private const float maxActiveOffset = 0.464f;

    public Material[] CircleMaterials;

    int index;
    float duration;
    float timer;

    // Events
    public System.Action OnStartTiming;

    protected override void Awake()
    {
        base.Awake();
        ServeClients(this);
    }

    void Update()
    {
        // Before any StartTiming both values are zero, so nothing moves.
        if (timer < duration)
        {
            timer += Time.deltaTime;
            // For example, totalTime 2 and timer 1 give offset 0.232, halfway to full.
            CircleMaterials[index].SetTextureOffset("_MainTex", new Vector2(0, Mathf.Lerp(minActiveOffset, maxActiveOffset, timer / duration)));
        }
    }

    public void StartTiming(int index, float totalTime)
    {
        this.index = index;
        duration = totalTime;
        timer = 0;

        for(int i = 0; i < CircleMaterials.Length; i++)
        {
            if(i < index)
            {
                CircleMaterials[i].SetTextureOffset("_MainTex", new Vector2(0, maxActiveOffset));
            }
            else if (i > index)
            {
                CircleMaterials[i].SetTextureOffset("_MainTex", new Vector2(0, inactiveOffset));
            }
            else
            {
                CircleMaterials[i].SetTextureOffset("_MainTex", new Vector2(0, minActiveOffset));
            }
        }
        this.enabled = true;

        // Fire OnStartTiming
        if (OnStartTiming != null)
        {
            OnStartTiming();
        }
    }

    public void PauseAnimation()
    {
        this.enabled = false;
    }

    public void UnpauseAnimation()
    {
        this.enabled = true;
    }
}
