/*
 * Drives a paged tongue-twister panel: Prev and Next move a zero-based page across the Indicators,
 * and velocity buttons choose a speed level. OnEnable returns to the first page, and every page
 * change resets the speed to the first velocity button. Each navigation, repeat or speed click
 * reports one-based page and speed numbers through OnTongueTwisterChanged when a handler is
 * attached.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ElementsTongueTwister : CService<ElementsTongueTwister>
{
	public Button PrevButton;
	public Button NextButton;
	public Button RepeatButton;

	public Image[] Indicators;
	public Sprite OnIndicatorImage;
	public Sprite OffIndicatorImage;

	public Text Text;

	[Serializable]
	public class VelocityButton
	{
		public Image Button;
		public Sprite OnImage;
	}

	public VelocityButton[] VelocityButtons;
	public Sprite OffVelocityImage;
	/// <summary>
	/// Zero-based page, held between 0 and Indicators.Length - 1 by disabling Prev at 0 and Next at
	/// the last indicator.
	/// </summary>
	private int index = 0;
	private int velocityIndex = 0;

	public Action<int, int> OnTongueTwisterChanged;
	public Action<int> OnChangeTongueTwisterAudio;

	protected override void Awake()
	{
		base.Awake();

		PrevButton.onClick.AddListener(() =>
			{
				OnClickPrevButton();
			});
		NextButton.onClick.AddListener(() =>
			{
				OnClickNextButton();
			});
		RepeatButton.onClick.AddListener(() =>
			{
				OnClickRepeatButton();
			});

		for(int i=0;i<VelocityButtons.Length;i++)
		{
			// Local copy so each listener captures its own button number rather than the loop
			// variable's final value.
			int index = i;
			VelocityButtons[i].Button.GetComponent<Button>().onClick.AddListener(() =>
				{				
					OnClickVelocityButton(index);
				});
		}

		ServeClients(this);
	}

	void OnEnable()
	{
		index = 0;
		PrevButton.interactable = false;
		NextButton.interactable = true;
		RepeatButton.interactable = true;
		UpdateIndicators();

		ResetVelocity();
	}

	private void UpdateIndicators()
	{
		for(int i=0;i<Indicators.Length;i++)
		{
			if(i != index)
			{
				Indicators[i].sprite = OffIndicatorImage;
			}
			else
			{
				Indicators[i].sprite = OnIndicatorImage;
			}
		}
	}

	private void ResetVelocity()
	{
		velocityIndex = 0;

		// Starts at 1 because button 0 is lit just below, matching velocityIndex 0.
		for(int i=1;i<VelocityButtons.Length;i++)
		{
			VelocityButtons[i].Button.sprite = OffVelocityImage;
		}

		VelocityButtons[0].Button.sprite = VelocityButtons[0].OnImage;
	}

	public void OnClickPrevButton()
	{
		index--;

		ResetVelocity();

		if (index == 0) 
		{
			PrevButton.interactable = false;
		}
		NextButton.interactable = true;

		UpdateIndicators();

		if(OnTongueTwisterChanged != null)
		{
			// Values are one-based: moving from page index 2 back to 1 sends (2, 1), since the
			// speed was just reset.
			OnTongueTwisterChanged(index+1, velocityIndex+1);
		}
	}

	public void OnClickNextButton()
	{
		index++;

		ResetVelocity();

		if (index == (Indicators.Length - 1)) 
		{
			NextButton.interactable = false;
		}
		PrevButton.interactable = true;

		UpdateIndicators();

		if(OnTongueTwisterChanged != null)
		{
			OnTongueTwisterChanged(index+1, velocityIndex+1);
		}
	}

	public void OnClickRepeatButton()
	{
		if(OnTongueTwisterChanged != null)
		{
			OnTongueTwisterChanged(index+1, velocityIndex+1);
		}
	}

	public void OnClickVelocityButton(int index)
	{
		// The old selection is switched off first, so one velocity button shows its On sprite.
		VelocityButtons[velocityIndex].Button.sprite = OffVelocityImage;

		VelocityButtons[index].Button.sprite = VelocityButtons[index].OnImage;

		velocityIndex = index;

		// Cancels any pending Invoke calls on this component.
		CancelInvoke();

		if(OnTongueTwisterChanged != null)
		{
			// this.index is needed because the parameter shadows the page field.
			OnTongueTwisterChanged(this.index+1, velocityIndex+1);
		}
	}

	public void SetText(string text)
	{
		Text.text = text;
	}
}
