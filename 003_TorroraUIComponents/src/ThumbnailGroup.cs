/*
 * Binds a thumbnail provider to a title string. Both are fixed at construction and exposed
 * read-only, so the pairing cannot change later.
 */
using System;
using Torrora.Application.Utilities;

namespace Torrora.UI.Components
{
    public sealed class ThumbnailGroup
    {

        private readonly IThumbnailProvider _provider;
        private readonly string _title;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThumbnailGroup"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="title">The title.</param>
        /// <exception cref="System.ArgumentNullException">
        /// provider;Cannot be a null/empty reference
        /// or
        /// title;Cannot be a null/empty reference
        /// </exception>
        public ThumbnailGroup(IThumbnailProvider provider, string title)
        {
            // Both arguments are checked before either field is assigned, so a failing check
            // throws out of the constructor and no group is created.
            Validate.ParamNotNull(provider, "provider");
            Validate.ParamNotNull(title, "title");
            _provider = provider;
            _title = title;
        }

        /// <summary>
        /// Gets the thumbnail provider.
        /// </summary>
        /// <value>
        /// The thumbnail provider.
        /// </value>
        public IThumbnailProvider ThumbnailProvider
        {
            get { return _provider; }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title
        {
            get { return _title; }
        }
    }
}
