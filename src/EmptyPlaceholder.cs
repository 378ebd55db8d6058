/*
 * Declares an empty internal class, visible only inside its assembly, with no members.
 */
using P31RestKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

internal class EmptyPlaceholder {}
