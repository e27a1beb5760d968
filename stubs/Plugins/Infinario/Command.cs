// Stand-in for the Infinario SDK's command interface: src's TrackCommand and UpdateCommand implement it.
namespace Infinario.Commands {
    public interface Command {
        object Execute();
    }
}
