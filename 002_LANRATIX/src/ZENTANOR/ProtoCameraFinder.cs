/*
 * Keeps the first ProtoCameraFinder that wakes as the static instance; any later one destroys its
 * whole GameObject.
 */
using UnityEngine;

namespace ZENTANOR
{
	public class ProtoCameraFinder : MonoBehaviour
	{
		public static ProtoCameraFinder instance;
		public ProtoCamera protoCamera;
		
		void Awake()
		{
			if (instance == null)
			{
				instance = this;
				return;
			}
			if (instance != this)
			{
				Destroy(gameObject);
			}
		}
	}
}
