/// <summary>
/// The three types of actors.
/// Rock beats scissors, scissors beats paper, paper beats rock.
/// </summary>
public enum ActorType
{
    Rock,
    Scissors,
    Paper
}
