/*
 * UIContent's path registry throws an Exception for an unregistered dialog or component type, and
 * the dialog message names the type. When a type is registered twice, its first path is kept.
 */
using System;
using Xunit;

public class UIContentTests
{
    [Fact]
    public void UnregisteredTypesThrowAndTheFirstPathIsKept()
    {
        UIContent content = new UIContent();
        Exception error = Assert.Throws<Exception>(() => content.GetDialogPath(UIDialogType.Pause));
        Assert.Contains("Pause", error.Message);
        Assert.Throws<Exception>(() => content.GetComPath(UIComType.LevelItem));

        content.AddComPath(UIComType.LevelItem, "UIComponet/A");
        content.AddComPath(UIComType.LevelItem, "UIComponet/B");
        Assert.Equal("UIComponet/A", content.GetComPath(UIComType.LevelItem));
    }
}
