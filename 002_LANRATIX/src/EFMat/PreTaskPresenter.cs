/*
 * Presenter whose Configure ignores its input and whose Present returns false without calling
 * presentDone.
 */
using System;
using TaskPattern;
using UnityEngine;

namespace EFMat{
	public class PreTaskPresenter : ITaskViewPresenter{

		public ITaskView TaskView { get ;set; }

		public void Configure(ITaskViewPresenterConfig config){
		}

		public bool Present(Action<ITaskViewPresenter> presentDone = null){
			return false;
		}

		private void DefaultTaskView(){
		}
	}
}
