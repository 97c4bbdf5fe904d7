using UnityEngine;
using UnityEngine.UI;

namespace RALNOFEN.UI.Panels
{
    // A still copy of the screen, laid over a window while it is swapped so that the copy can slide away
    public class CopyPanel : ModePanel
    {
        [SerializeField] private RawImage snapshotImage;

        public void TakeSnapshot()
        {
            // The stand-in engine renders no pixels: the snapshot is a blank frame of the screen's size
            SnapshotImage.texture = new Texture2D(Screen.width, Screen.height);
        }

        public override void FocusAcquired()
        {
            SnapshotImage.enabled = true;
        }

        public override void FocusLost()
        {
            // Each snapshot makes a new texture, so losing the focus destroys it rather than only
            // hiding the image.
            SnapshotImage.enabled = false;
            if (SnapshotImage.texture != null)
            {
                UnityEngine.Object.Destroy(SnapshotImage.texture);
            }
            SnapshotImage.texture = null;
        }

        /// <summary>
        /// With no image assigned, one is made on first use, on a child object holding a
        /// RectTransform.
        /// </summary>
        private RawImage SnapshotImage
        {
            get
            {
                if (snapshotImage == null)
                {
                    var imageObject = new GameObject("Snapshot", typeof(RectTransform));
                    imageObject.transform.SetParent(transform, false);
                    snapshotImage = imageObject.AddComponent<RawImage>();
                }
                return snapshotImage;
            }
        }
    }
}
