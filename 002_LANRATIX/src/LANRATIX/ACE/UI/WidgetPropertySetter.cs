/*
 * Applies alpha, colour and size from the inspector to this object's widget, each only when its
 * flag is set. Awake caches the widget. Start first sends CacheDefaultColor to the object's
 * components, so any receiver can record the colour before Execute overwrites it.
 */
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.UI
{
	[RequireComponent(typeof(UIWidget))]
	public class WidgetPropertySetter : BaseComponent
	{
		[SerializeField]
		private float _alpha = 1;
		[SerializeField]
		private bool _setAlpha = false;

		[SerializeField]
		private bool _setColor = false;
		[SerializeField]
		private Color _color;
		
		[SerializeField]
		private bool _setDimensions = false;
		[SerializeField]
		private int _width;
		[SerializeField]
		private int _height;

		private UIWidget _widget;
		
		protected override void Awake()
		{
			base.Awake();
			
			_widget = GetComponent<UIWidget>();
		}

		protected override void Start()
		{
			base.Start();
			
			gameObject.SendMessage("CacheDefaultColor", SendMessageOptions.DontRequireReceiver);
			Execute();
		}

		[UsedImplicitly]
		public void Execute()
		{
			if( _setAlpha )
				_widget.alpha = _alpha;
			
			if( _setColor )
				_widget.color = _color;
			
			if( _setDimensions )
				_widget.SetDimensions(_width, _height);
		}
	}
}
