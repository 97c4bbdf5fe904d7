/*
 * A hub menu panel that waits until the HubController has received a stage list. It then clones
 * the template button once per stage name. Clicking a button passes that stage's position in the
 * list to the controller, while Quit passes -1 and disables every stage button.
 */
using System.Collections;
using System.Collections.Generic;
using RALNOFEN.Users;
using RALNOFEN.UI.Panels;
using RALNOFEN.UI.Dialogs;
using UnityEngine;
using UnityEngine.UI;

public class HubBasicSceneController : ModePanel
{
	[Header("UI Elements")]
	[SerializeField] private GameObject buttonList;
	[SerializeField] private GameObject taskButtonTemplate;
	[SerializeField] private Button quitButton;
	private readonly List<GameObject> taskButtons = new();
	[SerializeField] private HubController hubController;

	private void Awake()
	{
		quitButton.onClick.AddListener(QuitButtonPressed);
	}

	private void Start()
	{
		StartCoroutine(Init());
	}

	private IEnumerator Init()
	{
		// Polls once per frame, because StageNames stays null until SetStageList has been called.
		while (hubController.StageNames == null)
		{
			yield return null;
		}

		var curStageIndex = 0;
		foreach (var stageName in hubController.StageNames)
		{
			var buttonTemplate = Instantiate(taskButtonTemplate, buttonList.transform);
			buttonTemplate.SetActive(true);
			buttonTemplate.GetComponentInChildren<Text>().text = stageName;
			var stageIndex = curStageIndex; // To capture the index properly in the lambda
			buttonTemplate.GetComponentInChildren<Button>().onClick.AddListener(() =>
			{
				hubController.OnNextStageSelected(stageIndex);
			});
			taskButtons.Add(buttonTemplate);
			curStageIndex++;
		}
	}

	private void QuitButtonPressed()
	{
		// -1 makes the runner treat the hub as finished.
		hubController.OnNextStageSelected(-1);
		foreach (var button in taskButtons)
		{
			// Only the Button component is disabled, so the buttons stay visible but stop
			// responding to clicks.
			button.GetComponentInChildren<Button>().enabled = false;
		}
	}

	public override void FocusAcquired()
	{
		/* No Op */
	}

	public override void FocusLost()
	{
		/* No Op */
	}
}
