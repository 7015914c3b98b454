// Stand-in for the host editor's plugin API, holding only the members that src/ uses. The host
// editor is not on this machine and is not rebuilt; this lets the plugin build and its code run.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace YukkuriMovieMaker.Commons
{
    public abstract class Bindable : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        // Stores the value and tells bindings that the calling property changed.
        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class ActionCommand : ICommand
    {
        private readonly Func<object?, bool> canExecute;
        private readonly Action<object?> execute;

        public ActionCommand(Func<object?, bool> canExecute, Action<object?> execute)
        {
            this.canExecute = canExecute;
            this.execute = execute;
        }

        public event EventHandler? CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object? parameter) => canExecute(parameter);
        public void Execute(object? parameter) => execute(parameter);
    }
}

namespace YukkuriMovieMaker.Project
{
    public class ToolState
    {
    }
}

namespace YukkuriMovieMaker.Plugin
{
    using YukkuriMovieMaker.Project;

    public class PluginDetailsAttribute : Attribute
    {
        public string AuthorName { get; set; } = "";
        public string ContentId { get; set; } = "";
    }

    public interface IToolPlugin
    {
        string Name { get; }
        Type ViewModelType { get; }
        Type ViewType { get; }
        PluginDetailsAttribute Details { get; }
    }

    public class CreateNewToolViewRequestedEventArgs : EventArgs
    {
    }

    public interface IToolViewModel
    {
        string Title { get; }
        event EventHandler<CreateNewToolViewRequestedEventArgs>? CreateNewToolViewRequested;
        void LoadState(ToolState stateData);
        ToolState SaveState();
    }
}
