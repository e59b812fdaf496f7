/*
 * Empty view model that takes all its behavior from ModalViewModel.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.His.Common.Fragments
{
  public  class WebViewModel:ModalViewModel
    {

    }
}
