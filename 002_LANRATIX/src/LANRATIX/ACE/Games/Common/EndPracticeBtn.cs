/*
 * Makes the attached button end the practice: a click calls ForceFinish on the nearest BaseGame
 * above it.
 */
using LANRATIX.ACE.Games.GenericGame;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.Games.Common
{
    [RequireComponent(typeof(UIButton))]
    public class EndPracticeBtn : BaseComponent
    {
        private UIButton _button;
        private BaseGame _game;

        protected override void Awake()
        {
            base.Awake();

            _button = GetComponent<UIButton>();
            _game = GetComponentInParent<BaseGame>();
        }

        protected override void Start()
        {
            base.Start();

            // Registered in Start, after Awake has cached both the button and the game.
            EventDelegate.Add(_button.onClick, _game.ForceFinish);
        }
    }
}
