/*
 * Fixes the rounding rules of AccountingLib's Accounting helpers that InvoiceItems depends on,
 * with one test per kind of calculation.
 */
using AccountingLib.Base;
using Xunit;

namespace RenteNex.Tests
{
    public class AccountingTests
    {
        [Fact]
        public void GrossAndVatFromGrossAreExactSumsAndDifferences()
        {
            // Gross and VatFromGross keep every decimal and do no rounding to cents.
            Assert.Equal(11.006M, Accounting.Gross(10.005M, 1.001M));
            Assert.Equal(19.005M, Accounting.VatFromGross(119.005M, 100M));
        }

        [Fact]
        public void NetFromGrossDividesByRateAndRoundsHalfAwayFromZero()
        {
            Assert.Equal(100.00M, Accounting.NetFromGross(119.00M, 19));
            // 0.15625 divided by 1.25 is 0.125, which rounds half away from zero to 0.13 rather
            // than to the banker's 0.12.
            Assert.Equal(0.13M, Accounting.NetFromGross(0.15625M, 25));
            Assert.Equal(119.00M, Accounting.NetFromGross(119.00M, null));
        }

        [Fact]
        public void VatFromNetRoundsTheVatItselfAndIsZeroWithoutRate()
        {
            Assert.Equal(1.91M, Accounting.VatFromNet(10.05M, 19));
            // 0.5 at 1 percent is 0.005 of VAT, which rounds up to 0.01.
            Assert.Equal(0.01M, Accounting.VatFromNet(0.5M, 1));
            Assert.Equal(0M, Accounting.VatFromNet(10.05M, null));
        }

        [Fact]
        public void GrossFromNetRoundsHalfAwayFromZeroAndKeepsNetWithoutRate()
        {
            Assert.Equal(123.00M, Accounting.GrossFromNet(100M, 23));
            // 0.5 plus 1 percent is 0.505, which rounds up to 0.51.
            Assert.Equal(0.51M, Accounting.GrossFromNet(0.5M, 1));
            Assert.Equal(100M, Accounting.GrossFromNet(100M, null));
        }
    }
}
