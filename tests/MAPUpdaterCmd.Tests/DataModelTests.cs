/*
 * Checks that solving references reports a virtual measurement's unknown input signal as an error.
 * The model's messages are collected through an IInformation handler that keeps each message and
 * ignores action, progress and alive calls.
 */
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel;
using Vector.MCD.ASAP2.DataModel.Interface;
using Xunit;

namespace MAPUpdaterCmd.Tests
{
    /// <summary>Collects the messages of the data model.</summary>
    internal class CollectingInformation : IInformation
    {
        /// <summary>
        /// Holds the messages in the order the model sends them, so a test can assert on them after
        /// the call.
        /// </summary>
        public readonly List<EventMessage> Messages = new List<EventMessage>();

        public void OnMessage(EventMessage message) { Messages.Add(message); }

        public void OnAction(string actionText) { }

        public void OnProgress(int totalCount, int concludeCount) { }

        public void Alive() { }
    }

    public class DataModelTests
    {
        [Fact]
        public void SolveReferencesReportsAnUnresolvedReferenceWithItsResourceText()
        {
            var handler = new CollectingInformation();
            IDatabase database = DatabaseFactory.CreateDatabase(handler);
            IModule module = database.CreateModule("ECU", "");
            IMeasurement measurement = DatabaseFactory.CreateMeasurement("Speed", "", 0, module);
            // A virtual measurement takes its value from input signals, so the input name below
            // must resolve to another object of the module when references are solved.
            measurement.SetVirtual(true);
            measurement.AddVirtualInput("NoSuchSignal");

            // The module holds no object named NoSuchSignal, so this reference cannot be resolved.
            module.SolveReferences();

            // Assert.Single fails if the model reported nothing or reported the problem more than
            // once.
            EventMessage message = Assert.Single(handler.Messages);
            Assert.Equal(ErrorType.Error, message.ErrorType);
            // The enum value is cast to uint so that it compares equal to the message's numeric
            // error code.
            Assert.Equal((uint)ErrorCode.UnresolvedReference, message.ErrorCode);
            Assert.Equal("The MEASUREMENT 'Speed' refers to the input signal 'NoSuchSignal', which does not exist.", message.Message);
        }
    }
}
