/*
 * Prism pub-sub event whose subscribers receive a ChangeNotification payload.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace AutoUpdater {
  public sealed class ChangeNotifiedEvent : PubSubEvent<ChangeNotification> {
  }
}
