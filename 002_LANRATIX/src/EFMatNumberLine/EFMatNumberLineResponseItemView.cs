/*
 * Declares a response item view type with only an empty constructor and no state.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatNumberLine {
  public class EFMatNumberLineResponseItemView {
		public EFMatNumberLineResponseItemView() {
		}
	}
}
