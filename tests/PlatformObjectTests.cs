/*
 * Checks two components that set whether their object is active. The native parent turns its
 * object off as soon as it is added. The deactiver applies its state for some tag lists: IOS
 * together with any one of the four theory tags sets the object inactive, while IOS alone leaves
 * it active.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlatformObjectTests
{
    [Fact]
    public void IOSNativeParentIsInactiveOnceLoaded()
    {
        Engine.Reset();
        GameObject parent = new GameObject("IOSNative");

        parent.AddComponent<IOSNativeParent>();

        Assert.False(parent.activeSelf);
    }

    [Theory]
    [InlineData(ObjectDeactiver.VersionType.ANDROID)]
    [InlineData(ObjectDeactiver.VersionType.NOT_EDITOR)]
    [InlineData(ObjectDeactiver.VersionType.PRODUCTION)]
    [InlineData(ObjectDeactiver.VersionType.NOT_CHEAT)]
    public void ObjectDeactiverSetsTheStateForACheckedTag(ObjectDeactiver.VersionType version)
    {
        // The state to set is inactive, so an inactive object shows the deactiver acted.
        GameObject target = Deactiver(false, ObjectDeactiver.VersionType.IOS, version);

        Assert.False(target.activeSelf);
    }

    [Fact]
    public void ObjectDeactiverLeavesTheObjectForUncheckedTags()
    {
        // IOS alone does not trigger the change, so the object stays active.
        GameObject target = Deactiver(false, ObjectDeactiver.VersionType.IOS);

        Assert.True(target.activeSelf);
    }

    // Sets the inspector fields while the object is inactive, then loads it.
    private static GameObject Deactiver(bool activeStateToSet, params ObjectDeactiver.VersionType[] versions)
    {
        Engine.Reset();
        GameObject target = new GameObject("Deactivable");
        // The object is made inactive first so the fields can be set before the component loads;
        // activating it again runs the load with them.
        target.SetActive(false);
        ObjectDeactiver deactiver = target.AddComponent<ObjectDeactiver>();
        deactiver.VersionHiding = new List<ObjectDeactiver.VersionType>(versions);
        deactiver.ActiveStateToSet = activeStateToSet;
        target.SetActive(true);
        return target;
    }
}
