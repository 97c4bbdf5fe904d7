/*
 * Moves between tasks that each live in their own scene. NavigateTo loads the scene named after
 * the task additively and marks the router as waiting. The controller in that scene then calls
 * RegisterController, which starts the transitions. The current controller transitions out while
 * the new one transitions in, and the current and next pointers shift. When the out transition
 * finishes, the old task's scene is unloaded and routerDelegate is told which task finished.
 * _unloadTaskID connects BeginTransitions to that later callback.
 */
using System;
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;
using UnityEngine.SceneManagement;

using TMPro;
using ZENTANOR;


namespace EFMat
{
	public class EFMatRouter : MonoBehaviour
	{
		#region PROPERTIES
		public IEFMatRouterDelegate routerDelegate;
		
		public List<EFMatGeneralTaskController> _controllers;

		protected EFMatTransitionProperties _transInProps;
		protected EFMatTransitionProperties _transOutProps;
		
		public string CurrentSceneName { protected set; get; } = "";
		public string NextSceneName { protected set; get; } = "";

		protected string _currentTaskID;
		protected EFMatGeneralTaskController _currentController;
		
		protected string _nextTaskID;
		protected EFMatGeneralTaskController _nextController;
		
		protected string _unloadTaskID;
		/// <summary>
		/// Set by NavigateTo and cleared by the first RegisterController call. Any registration
		/// that arrives while it is false is logged and ignored.
		/// </summary>
		protected bool _waitingForRegister;
		#endregion


		#region LIFECYCLE
		public void NavigateTo( string taskID )
		{
			Debug.Log( "[EFMatRouter] NavigateTo - taskID: " + taskID + "\n" );

			_waitingForRegister = true;

			_nextTaskID = taskID;

			LoadSceneNamed( SceneNameFromTaskID( taskID ) );
		}

		/// <summary>
		/// The scene name is the task ID with "Scene" appended, so "Maze" maps to "MazeScene".
		/// Loading and unloading both go through this method, so the names always match.
		/// </summary>
		protected string SceneNameFromTaskID( string taskID )
		{
			return taskID + "Scene";
		}
		
		/// <summary>
		/// The properties are built once and cached. Later calls return the same object, so any
		/// change made to it carries into every later transition.
		/// </summary>
		protected virtual EFMatTransitionProperties CreateTransInProps ()
		{
				if( _transInProps == null )
			{
				_transInProps = new EFMatTransitionProperties
				{
					delay = 0,
					duration = 1f,
					ease = DG.Tweening.Ease.OutQuad,
					transitionType = EFMatTransitionProperties.TransitionType.Cross,
					transitionTypeDirection = EFMatTransitionProperties.TransitionTypeDirection.In,
					weight = 0
				};
			}
			
			return _transInProps;
		}
		protected virtual EFMatTransitionProperties CreateTransOutProps ()
		{
			if( _transOutProps == null )
			{
				_transOutProps = new EFMatTransitionProperties
				{
					delay = 0,
					duration = 1f,
					ease = DG.Tweening.Ease.OutQuad,
					transitionType = EFMatTransitionProperties.TransitionType.Cross,
					transitionTypeDirection = EFMatTransitionProperties.TransitionTypeDirection.Out,
					weight = 0
				};
			}
			
			return _transOutProps;
		}		
		#endregion


		#region PRIVATE
		private void LoadSceneNamed( string sceneName )
		{
			Debug.Log( "[EFMatRouter] LoadSceneNamed - sceneName: " + sceneName + "\n" );

			// In additive mode the current scene stays loaded. It is unloaded only after its
			// controller finishes transitioning out.
			SceneManager.LoadScene( sceneName, 
			                        LoadSceneMode.Additive );

		}
		
		private void UnloadSceneNamed( string sceneName )
		{
			SceneManager.UnloadSceneAsync( sceneName,
			                                                         UnloadSceneOptions.None );
		}
		#endregion


		#region CONTROLLERS
		public void RegisterController(EFMatGeneralTaskController controller)
		{
			Debug.Log( String.Format( "[EFMatRouter] RegisterController - controller: {0}\n", controller ) );

			if( _waitingForRegister )
			{
				_nextController = controller;

				_waitingForRegister = false;

				BeginTransitions();
			}
		}
		
		/// <summary>
		/// This only acts when the current controller unregisters. At that point _nextController is
		/// null, so BeginTransitions runs only the out transition and leaves the router with no
		/// current controller.
		/// </summary>
		public void UnRegisterController(EFMatGeneralTaskController controller)
		{
			if( controller == _currentController )
			{
				Debug.Log( "dismiss this bad boy\n" );

				BeginTransitions();
			}
		}
		#endregion
		
		
		#region TRANSITIONS
		/// <summary>
		/// _unloadTaskID is captured before _currentTaskID is overwritten below, because
		/// TransOutControllerDone reads it later to pick the scene to unload.
		/// </summary>
		protected void BeginTransitions()
		{
			if( _currentController != null )
			{
				_unloadTaskID = _currentTaskID;

				TransOutController( _currentController );
			}

			if( _nextController != null )
			{
				TransInController( _nextController );
			}

			_currentTaskID = _nextTaskID;
			_nextTaskID = "";

			_currentController = _nextController;
			_nextController = null;
		}
		
		protected virtual void TransOutController( EFMatGeneralTaskController controller )
		{
			controller.TransOut( CreateTransOutProps(), TransOutControllerDone );
		}
		
		protected virtual void TransOutControllerDone( EFMatGeneralTaskController controller )
		{
			Debug.Log( "[EFMatRouter] TransOutControllerDone\n" );

			// The scene name is rebuilt from the saved ID. The ID is cleared only after the
			// delegate has seen it.
			UnloadSceneNamed( SceneNameFromTaskID( _unloadTaskID ) );

			routerDelegate?.RouterTaskDone( _unloadTaskID );
			_unloadTaskID = "";
		}
		
		protected virtual void TransInController( EFMatGeneralTaskController controller )
		{
			controller.TransIn( CreateTransInProps(), TransInControllerDone );
		}
		
		protected virtual void TransInControllerDone( EFMatGeneralTaskController controller )
		{
			Debug.Log( "[EFMatRouter] TransInControllerDone\n");
		}
		#endregion
	}
}
