namespace Diagnosekommunikation.Tests
{
    using Diagnosekommunikation.Stubs;
    using Diagnosekommunikation.UDS;

    /// <summary>
    /// A test against a new ACU stand-in, through a new <see cref="AcuUdsTester"/> on the bench's Kvaser Leaf Light HS.
    /// </summary>
    public abstract class AcuTestBase : IDisposable
    {
        /// <summary>
        /// Initializers run in declaration order, so the new ACU is plugged in before the tester
        /// opens on the bench Kvaser.
        /// </summary>
        protected AcuStandIn Acu { get; } = Bench.PlugInNewAcu();

        protected AcuUdsTester Tester { get; } = new AcuUdsTester(Bench.Kvaser);

        public void Dispose() => Tester.Dispose();
    }
}
