/*
 * Wraps a static LaunchDashboard call in an instance method on a component.
 */
using UnityEngine;

public class OpenFeintControl : MonoBehaviour {

    public void LaunchDashboard()
    {
        OpenFeintController.LaunchDashboard();
    }
}
