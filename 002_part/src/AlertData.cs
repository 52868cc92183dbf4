/*
 * Holds an alert's title, body text, two button labels and two callbacks. SetBtnLabels and
 * SetTodoAction return the same instance, so calls can be chained after construction.
 */
using System;

public class AlertData
{
    public AlertData()
    { }


    public string title { get; set; }

    public string content { get; set; }

    public string blueLabel { get; set; }

    public string redLabel { get; set; }

    public Action redCallback { get; set; }

    public Action blueCallback { get; set; }
    
    /// <summary>
    /// Returns a new empty instance and leaves this one's fields as they were.
    /// </summary>
    public AlertData Initialize()
    {
        return new AlertData();
    }

    public void SetTitle(string title, string style)
    {
        this.title = title;
    }

    public AlertData SetBtnLabels(string blueLabel, string redLabel)
    {
        this.blueLabel = blueLabel;
        this.redLabel = redLabel;
        return this;
    }

    public AlertData SetTodoAction(Action blueCallback, Action redCallback)
    {
        this.redCallback = redCallback;
        this.blueCallback = blueCallback;
        return this;
    }
}
