/*
 * Page kinds that can be chosen, starting with a None value.
 */
using UnityEngine;

public enum PageType {
	None,
	GamePage,
}
