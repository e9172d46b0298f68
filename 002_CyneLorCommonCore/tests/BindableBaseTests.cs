/*
 * Checks that SetProperty stores a new value, returns true and raises PropertyChanged once with
 * the property's name, and that assigning an equal value returns false and raises nothing.
 */
using System.Collections.Generic;
using CyneLor.Common.Core;
using Xunit;

namespace CyneLor.Common.Core.Tests
{
    /// <summary>
    /// BindableBase.SetProperty: すべてのビューモデルがこれで値を持ち、画面へ変更を知らせる。
    /// </summary>
    public class BindableBaseTests
    {
        private class Sample : BindableBase
        {
            private string name = "a";
            /// <summary>
            /// Changed records SetProperty's return value from the latest assignment.
            /// </summary>
            public string Name { get => name; set => Changed = SetProperty(ref name, value); }
            public bool Changed;
        }

        [Fact]
        public void SetPropertyStoresAChangedValueAndRaisesOnlyForIt()
        {
            var sample = new Sample();
            var raised = new List<string>();
            sample.PropertyChanged += (_, e) => raised.Add(e.PropertyName);

            sample.Name = "b";
            Assert.True(sample.Changed);
            Assert.Equal("b", sample.Name);
            Assert.Equal(new[] { "Name" }, raised);

            // Assigning the same value again must not notify, so raised still holds one name.
            sample.Name = "b";
            Assert.False(sample.Changed);
            Assert.Single(raised);
        }
    }
}
