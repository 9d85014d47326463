namespace PrismCompatibility
{
    /// <summary>
    /// Where a subscriber of a <see cref="PubSubEvent{TPayload}"/> is called.
    /// </summary>
    public enum ThreadOption
    {
        /// <summary>Synchronously, inside the Publish call.</summary>
        PublisherThread,

        /// <summary>On the synchronization context current when subscribing; without one, like PublisherThread.</summary>
        UIThread,

        /// <summary>On a thread pool thread; Publish does not wait.</summary>
        BackgroundThread
    }
}
