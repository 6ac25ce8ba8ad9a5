using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// Every Form and UserControl of the reader and the tray can be made under Mono and Xvfb: their designer code
    /// finds its resources (the .resx files and placeholder images) and the types they build on exist.
    /// </summary>
    public class EveryFormTests
    {
        [Fact]
        public void EveryFormAndUserControlIsCreatedWithoutAnException()
        {
            _ = TestEnvironment.Root;
            var types = new[] { typeof(BrimeTor.UI.NewForm).Assembly, typeof(TrayService.StampControl).Assembly }
                .SelectMany(a => a.GetTypes())
                .Where(t => !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null
                            && (typeof(Form).IsAssignableFrom(t) || typeof(UserControl).IsAssignableFrom(t)))
                .ToList();
            var failed = types.Select(t =>
            {
                try { ((Control)Activator.CreateInstance(t)).Dispose(); return null; }
                catch (Exception e) { return t.FullName + ": " + (e.InnerException ?? e).Message; }
            }).Where(f => f != null).ToList();
            Assert.True(types.Count > 50, "only " + types.Count + " types found");
            Assert.Empty(failed);
        }
    }
}
