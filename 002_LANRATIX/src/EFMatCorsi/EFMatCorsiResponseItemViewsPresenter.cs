/*
 * Declares a presenter type for response items with no members.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatCorsi {
public class EFMatCorsiResponseItemViewsPresenter {
}

}
