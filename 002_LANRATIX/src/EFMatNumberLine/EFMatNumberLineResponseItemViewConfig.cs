/*
 * Declares a response item view config type with no fields.
 */
using System;using System.Collections;
using UnityEngine;
using TaskPattern;
namespace EFMatNumberLine {
	public class EFMatNumberLineResponseItemViewConfig {

	}
}
