/*
 * Plays a timed demonstration of cue arrays. Begin starts one coroutine per Stage, all counting
 * their StartDelay from the same moment, and each draws its sprite's cues, holds them for
 * _displayDuration seconds and clears them. Reset stops every pending stage and clears with true.
 */
#region

using System.Collections;
using UnityEngine;
using LANRATIX.ACE.Core;

#endregion

namespace LANRATIX.ACE.Games.TNT.Discrimination {
[RequireComponent(typeof(CuesContainer))]
public class CueDiscriminationDemo : BaseComponent, LANRATIX.ACE.ACE.Scripts.Core.IResettable {
	[System.Serializable]
	public struct Stage {
		public string SpriteName;
		public float StartDelay;
	}

	[SerializeField] private float _displayDuration = 1.4f;

	[SerializeField] public Stage[] Stages;

	private CuesContainer _cuesContainer;

	protected override void Awake() {
		base.Awake();

		_cuesContainer = GetComponent<CuesContainer>();
	}

	public void Begin() {
		foreach (var stage in Stages)
			StartCoroutine(_Run(stage));
	}

	private IEnumerator _Run(Stage stage) {
		yield return new WaitForSeconds(stage.StartDelay);

		_cuesContainer.DrawCuesArray(stage.SpriteName);

		yield return new WaitForSeconds(_displayDuration);

		_cuesContainer.ClearCues(false);
	}

	public void Reset() {
		StopAllCoroutines();
		_cuesContainer.ClearCues(true);
	}
}
}
