/*
 * Declares an EFMat class with no members.
 */
using UnityEngine;

namespace EFMat {
	public class EFMatML {
	}
}
