/*
 * Pairs a fragment with a key and copies its title at construction; IsCurrent can change later and
 * is read and written through the base's GetBool and SetBool.
 */
using RenneZa.Common.Model;

namespace RenneZa.Common.Fragments
{
    public class FragmentEntity : DictionaryModel
    {
        private readonly string key;
        private readonly string title;
        private readonly Fragment fragment;

        public FragmentEntity(Fragment fragment, string key, bool current = true)
        {
            this.key = key;
            this.fragment = fragment;
             IsCurrent = current;
            // The title is copied once, so later changes to the fragment's Title are not reflected
            // here.
            this.title = fragment.Title;
        }

        public Fragment Fragment
        {
            get { return fragment; }
        }

        public string Title
        {
            get { return title; }
        }

        public string Key
        {
            get { return key; }
        }

        public bool IsCurrent
        {
            get => GetBool();
            set => SetBool(value);
        }
 
    }
}
