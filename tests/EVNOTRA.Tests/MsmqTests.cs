/*
 * Sends two strings, one of them not ASCII, to a fresh private queue path. The first send creates
 * the queue, GetMessage returns the bodies in send order, and RemoveMessage purges them.
 */
using System;
using System.Messaging;
using Xunit;

namespace EVNOTRA.Tests
{
	/// <summary>The message queue, on the System.Messaging stand-in in stubs/Messaging.</summary>
	public class MsmqTests
	{
		[Fact]
		public void SendCreatesTheQueueReadsInOrderAndPurgeEmptiesIt()
		{
			string path = @".\private$\evnotra-test-" + Guid.NewGuid().ToString("N");
			Assert.False(MessageQueue.Exists(path));

			MSMQ.MSMQ.SendMSMQ(path, "first");
			MSMQ.MSMQ.SendMSMQ(path, "second 第二");
			Assert.Equal(new object[] { "first", "second 第二" }, MSMQ.MSMQ.GetMessage(path).ToArray());

			MSMQ.MSMQ.RemoveMessage(path);
			Assert.Empty(MSMQ.MSMQ.GetMessage(path));
		}
	}
}
