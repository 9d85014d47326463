/*
 * ChecksumCalculator marks an item with no stored checksum as needing an update, Update stamps a
 * 32-digit uppercase hex value, and changing a field afterwards makes TryCreateUpdateInfo report
 * both the stored and the recalculated checksum.
 */
using Xunit;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Checksums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Tests.DataTransferObjects;

public class ChecksumCalculatorTests
{
    [Fact]
    public void A_changed_right_no_longer_matches_its_stored_checksum()
    {
        var right = new GroupRightItem { GroupRightID = Guid.NewGuid(), Resource = "Proposal", Action = "Edit" };
        Assert.True(ChecksumCalculator.NeedsUpdate(right));

        ChecksumCalculator.Update(right);
        Assert.Matches("^[0-9A-F]{32}$", right.Checksum);
        Assert.False(ChecksumCalculator.NeedsUpdate(right));
        // While the stored checksum is still current no update info is produced, so the out value
        // is discarded.
        Assert.False(ChecksumCalculator.TryCreateUpdateInfo(right, "GroupRight", "SYS_GROUPRIGHTS", right.GroupRightID, "Proposal", out _));

        var stored = right.Checksum;
        right.Action = "Delete";
        Assert.True(ChecksumCalculator.TryCreateUpdateInfo(right, "GroupRight", "SYS_GROUPRIGHTS", right.GroupRightID, "Proposal", out var info));
        Assert.Equal(stored, info.CurrentChecksum);
        Assert.NotEqual(stored, info.CalculatedChecksum);
    }
}
