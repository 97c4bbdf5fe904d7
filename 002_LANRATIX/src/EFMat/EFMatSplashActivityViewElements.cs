/*
 * Adds a start button, a content container and title texts to the shared activity elements.
 */
using ZENTANOR;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EFMat{
    public class EFMatSplashActivityViewElements : EFMatTroActivityViewElements{
		public Transform contentContainer;
		public Button startButton;
		
        public TMP_Text title;
        public TMP_Text subTitle;
	}
}
