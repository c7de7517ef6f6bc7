public interface IValidateTarget
{
    bool IsMissingTarget();
}

/// <summary>
/// What an old-style state does when it is entered.
/// </summary>
public interface IStateTransition : IValidateTarget
{
    void Transition();
}
