using LANRATIX.ACE.Core;

namespace LANRATIX.ACE.Utilities
{
    /// <summary>
    /// El propósito de está clase es proveer un evento cada que se redimensionen las dimensiones de la ventana,
    ///  este escucha de los eventos en el navegador por WebGL
    /// </summary>
    public class HtmlListener : BaseComponent
    {
        #region Singleton
        /// <summary>
        /// Static event, so handlers outlive any instance. Subscribers should remove themselves
        /// when they are destroyed.
        /// </summary>
        public static HtmlListener Instance { get; private set; }
        #endregion

        #region Events

        public delegate void OnWindowResizeDelegate();
      
        /// <summary>
        /// Evento que se notifica cada vez que la pantalla cambia de tamaño
        /// </summary>
        public static event OnWindowResizeDelegate OnWindowResized;

        #endregion

        #region Built-In Methods

        protected override void Awake()
        {
            base.Awake();
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad();
            }
            else
            {
                // A duplicate's whole GameObject is destroyed immediately, along with any other
                // components on it.
                if (Instance != this)
                {
                    DestroyImmediate(gameObject);
                }
            }
        }

        #endregion

        #region Public methods

        public void ScreenResized()
        {

        }

        #endregion
    }
}
