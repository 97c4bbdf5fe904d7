using System;
using System.Collections;
using System.Collections.Generic;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.GamesMap {
    public class Portal : LANRATIX.ACE.Core.BaseComponent {
        protected override void Awake() {
            base.Awake();
        }

        protected override void Start() {
            base.Start();

            StartCoroutine(_Setup());
        }

        IEnumerator _Setup() {
            // The user must be preloaded before CurrentUser is read.
            yield return Context.Get().PreLoadUser();

            var background = transform.Find("Background").GetComponent<UISprite>();

            // Pick the first part of the sprite name according to the number of times the player has finished the game
            var spriteFirstNames = GlobalSettings.Get().Endings;
            // Cycles through the endings; Endings must not be empty. For example, 3 endings after
            // 4 finishes pick index 1.
            var index = Context.Get().CurrentUser.TimesFinishedGame % spriteFirstNames.Length;
            var spriteFirstName = spriteFirstNames[index];

            background.spriteName = String.Format("{0}_portal_bg", spriteFirstName);
        }
    }
}
