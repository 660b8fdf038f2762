/*
 * Turns an output's custom menu into menu item view models for a WPF menu. Each button item gets a
 * RelayCommand that runs the button's callback, the shared output command, or both in the order
 * its timing asks for, with the output view model as the command parameter. Non-button items
 * become null entries that stand for separators. A null Menu gives an empty list.
 */
using System.Collections.Generic;
using System.Windows.Input;
using ObsaDex.ExtensibilityFramework.Outputs;
using WPFCommonViewModel.Command;

namespace SnagitCommonDotNet.Outputs
{
    public class OutputMenuFactory
    {
        private readonly OutputViewModel _outputVm;
        private readonly ICommand _outputCommand;

        public OutputMenuFactory(OutputViewModel outputVm, ICommand outputCommand)
        {
            _outputVm = outputVm;
            _outputCommand = outputCommand;
        }

        public IEnumerable<MenuItemVm> GetOutputMenuViewModels()
        {
            var menuItemViewModels = new List<MenuItemVm>();

            if (_outputVm.Menu == null)
            {
                return menuItemViewModels;
            }

            foreach (IOutputMenuItem outputMenuItem in _outputVm.Menu)
            {
                var menuItemVm = new MenuItemVm();
                if (outputMenuItem is ButtonOutputMenuItem button)
                {
                    menuItemVm.Text = button.Text;
                    // The command parameter is the output view model, which RelayCommand then
                    // passes to the lambdas below.
                    menuItemVm.CommandParameter = _outputVm;
                    // A timing value not covered here leaves Command null, and the item is still
                    // added with its text.
                    switch (button.OutputTiming)
                    {
                        case MenuItemOutputTiming.NoOutputTrigger:
                            // The output command isn't run for this timing; only the callback, if
                            // there is one, is invoked.
                            menuItemVm.Command = new RelayCommand<OutputViewModel>(unused => { button.Callback?.Invoke(); });
                            break;
                        case MenuItemOutputTiming.OutputBeforeCallback:
                            menuItemVm.Command = new RelayCommand<OutputViewModel>(outputVm =>
                            {
                                _outputCommand.Execute(outputVm);
                                button.Callback?.Invoke();
                            });
                            break;
                        case MenuItemOutputTiming.OutputAfterCallback:
                            menuItemVm.Command = new RelayCommand<OutputViewModel>(outputVm =>
                            {
                                button.Callback?.Invoke();
                                _outputCommand.Execute(outputVm);
                            });
                            break;
                    }

                    menuItemViewModels.Add(menuItemVm);
                }
                else // separator
                {
                    // Null keeps the separator's position in the list, so consumers must handle
                    // null entries.
                    menuItemViewModels.Add(null);
                }
            }

            return menuItemViewModels;
        }
    }
}
