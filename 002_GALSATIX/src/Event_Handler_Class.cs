using System;

/// <summary>
/// Marks a class that handles events, with its name and the manager that holds it.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class Event_Handler_Class : Attribute
{
    public string Name { get; private set; }
    public string Manager { get; private set; }

    public Event_Handler_Class(string name, string manager)
    {
        Name = name;
        Manager = manager;
    }
}
