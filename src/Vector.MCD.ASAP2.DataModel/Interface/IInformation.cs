/*
 * Callback sink for messages, action text, progress counts and alive signals.
 */
namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IInformation
  {
    void OnMessage(EventMessage message);

    void OnAction(string actionText);

    void OnProgress(int totalCount, int concludeCount);

    void Alive();
  }
}
