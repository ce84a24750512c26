using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pages of the reading exercise. The indicator count sets the number of pages; listeners get
/// the 0-based page.
/// </summary>
public class ElementsReadText : CService<ElementsReadText>
{
	public Button PrevButton;
	public Button NextButton;

	public Image[] Indicators;
	public Sprite OnIndicatorImage;
	public Sprite OffIndicatorImage;

	public Text Text;

	private int index = 0;

	public Action<int> OnReadChanged;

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

		ServeClients(this);
	}

	void OnEnable()
	{
		// Each time the text is shown it goes back to the first page.
		index = 0;
		UpdateButtons();
	}

	private void UpdateButtons()
	{
		PrevButton.interactable = index > 0;
		NextButton.interactable = index < Indicators.Length - 1;

		for(int i=0;i<Indicators.Length;i++)
		{
			Indicators[i].sprite = i == index ? OnIndicatorImage : OffIndicatorImage;
		}
	}

	public void OnClickPrevButton()
	{
		ChangePage(-1);
	}

	public void OnClickNextButton()
	{
		ChangePage(1);
	}

	private void ChangePage(int step)
	{
		index += step;
		UpdateButtons();

		if(OnReadChanged != null)
		{
			OnReadChanged(index);
		}
	}

	public void SetText(string text)
	{
		Text.text = text;
	}
}
