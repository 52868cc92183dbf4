using System;

/// <summary>
/// Base of the view models: ViewModelManager subscribes HandleNotification to the names
/// InterestedNotifications lists; views listen to ChangeHandler.
/// </summary>
public class ViewModel
{
    public event Action ChangeHandler;

    public ViewModel()
    {
    }

    public virtual string[] InterestedNotifications()
    {
        return new string[0];
    }

    public virtual void HandleNotification(Notice notice)
    {
    }

    protected virtual void DispatchChange()
    {
        if (ChangeHandler != null)
        {
            ChangeHandler();
        }
    }
}
