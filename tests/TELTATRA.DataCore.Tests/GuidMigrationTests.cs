/*
 * Checks that GuidMigration turns a GUID into a version 4 form, remembers the mapping, and returns
 * any GUID it never mapped unchanged.
 */
using System;
using Xunit;

namespace TELTATRA.DataCore.Tests
{
    public class GuidMigrationTests
    {
        [Fact]
        public void Guids_are_mapped_to_version_4_and_looked_up_again()
        {
            var migration = new GuidMigration();
            var old = Guid.Parse("0f8fad5b-d9cb-169f-3034-07c1a8f8f2c1");

            var v4 = migration.MigrateGuidToV4(old);

            // The expected value differs from the input only in the version digit (1 to 4) and the
            // variant digit (3 to 8).
            Assert.Equal(Guid.Parse("0f8fad5b-d9cb-469f-8034-07c1a8f8f2c1"), v4);
            Assert.Equal(v4, migration.GetMappedV4Guid(old));
            var unmapped = Guid.NewGuid();
            Assert.Equal(unmapped, migration.GetMappedV4Guid(unmapped));
        }
    }
}
