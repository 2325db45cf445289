// Stand-in for PlayMaker's state machine type (HutongGames.PlayMaker.Fsm): the type alone, as UpdateHelper names it.
namespace HutongGames.PlayMaker
{
    public class Fsm { }
}
