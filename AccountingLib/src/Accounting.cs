/*
 * Converts between net, VAT and gross amounts with an optional whole-number percentage rate, where
 * a missing rate means no VAT. Rate-based results are rounded to two decimals, with midpoints
 * rounded away from zero.
 */
using System;

namespace AccountingLib
{
    namespace Base
    {
        public class Accounting
        {
            #region Gross
            public static decimal Gross(decimal net, decimal vat)
            {
                return net + vat;
            }
            #endregion

            #region Net
            public static decimal NetFromGross(decimal gross, int? rate)
            {
                if (!rate.HasValue)
                    return gross;
                // Divides by one plus the rate as a fraction, so gross 119 at rate 19 gives 119 /
                // 1.19 = 100.00.
                return Math.Round(gross / (1M + rate.Value * 0.01M), 2, MidpointRounding.AwayFromZero);
            }
            #endregion

            #region Vat
            public static decimal VatFromGross(decimal gross, decimal net)
            {
                // Subtracting keeps net plus VAT exactly equal to gross, even after net was
                // rounded.
                return gross - net;
            }

            public static decimal VatFromNet(decimal net, int? rate)
            {
                if (!rate.HasValue)
                    return 0M;
                // For example, net 10.05 at rate 19 gives 1.9095, which rounds to 1.91.
                return Math.Round(net * rate.Value * 0.01M, 2, MidpointRounding.AwayFromZero);
            }
            #endregion

            #region GrossFromNet
            public static decimal GrossFromNet(decimal net, int? rate)
            {
                if (!rate.HasValue)
                    return net;
                return Math.Round(net * (1M + rate.Value * 0.01M), 2, MidpointRounding.AwayFromZero);
            }
            #endregion
        }
    }
}
