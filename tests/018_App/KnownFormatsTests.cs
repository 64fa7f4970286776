using System;
using App;
using Xunit;

namespace Tests
{
    public class KnownFormatsTests
    {
        [Fact]
        public void KindNames_RoundTripThroughParseKind()
        {
            foreach (Guid id in new[] { KnownFormats.PrimaryId, KnownFormats.SecondaryId, KnownFormats.TertiaryId, KnownFormats.QuaternaryId, KnownFormats.QuinaryId })
            {
                Assert.Equal(id, KnownFormats.ParseKind(KnownFormats.GetKindName(id)));
            }
            Guid other = Guid.NewGuid();
            Assert.Equal(other.ToString(), KnownFormats.GetKindName(other));
        }

        [Fact]
        public void ParseLegacyKind_KnowsNoQuinaryName()
        {
            Assert.Equal(KnownFormats.QuaternaryId, KnownFormats.ParseLegacyKind("base_date"));
            Assert.Throws<ArgumentException>(() => KnownFormats.ParseLegacyKind("ext_base_date"));
            Assert.Throws<ArgumentException>(() => KnownFormats.ParseKind("Basic"));
        }

        [Fact]
        public void IsEnabled_OnlyTheExtendedKinds()
        {
            Assert.True(KnownFormats.IsEnabled(KnownFormats.TertiaryId));
            Assert.True(KnownFormats.IsEnabled(KnownFormats.QuinaryId));
            Assert.False(KnownFormats.IsEnabled(KnownFormats.PrimaryId));
            Assert.False(KnownFormats.IsEnabled(Guid.NewGuid()));
        }
    }
}
