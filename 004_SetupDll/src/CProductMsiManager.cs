/*
 * Keeps the setup's installer products in a string-keyed Hashtable and offers lookups over them.
 * Products can be found by key, by product code, as the first managed one, or through the child
 * PDM objects of all products. Every scan goes through GetProductList, so product order follows
 * Hashtable key enumeration, not the order entries were added. InitializeAll and InitializeAllPdm
 * walk every entry, initialize it in place and write it back with UpdateProduct. The manager also
 * owns one CMsiMessageHandler, built with the same properties and a reference to the manager
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using SetupDll;

namespace SetupDll
{
    /// <summary>
    /// A container class for IProductMsi objects.
    /// </summary>
    public class CProductMsiManager : IProductMsiManager
    {
        #region Member Functions

        private IProperties _iProperties;
        /// <summary>
        /// Maps each key to a product. Entries are read back through a cast to CProductMsi, so
        /// anything stored here must be of that class.
        /// </summary>
        private Hashtable _productList;
        private CMsiMessageHandler _msiMsgHandler;

        public CMsiMessageHandler MsiMsgHandler
        {
            get { return _msiMsgHandler; }
        }
        
        public CProductMsiManager(IProperties iProperties)
        {
            this._iProperties = iProperties;
            // The handler is created and given this manager before _productList is assigned.
            this._msiMsgHandler = new CMsiMessageHandler(this._iProperties, this);
            this._productList = new Hashtable();
        }

        /// <summary>
        /// Returns the number of products we have.
        /// </summary>
        /// <returns>An integer value (count).</returns>
        public int GetProductCount()
        {
            return this._productList.Count;
        }

        /// <summary>
        /// Returns the product list.
        /// </summary>
        /// <returns>Array of strings.</returns>
        public string[] GetProductList()
        {
            // Copies the keys into a new array, so loops that call UpdateProduct iterate over a
            // copy rather than the live key collection.
            string[] temp = new string[this._productList.Count];
            this._productList.Keys.CopyTo(temp, 0);
            // Keys are the positions in Setup.xml ("0", "1", ...): list them in that order
            Array.Sort(temp, delegate(string a, string b) { return Convert.ToInt32(a).CompareTo(Convert.ToInt32(b)); });
            return temp;
        }

        /// <summary>
        /// Returns the IProductMsi stored under the specified key, if found.
        /// </summary>
        /// <param name="key">The key based on which to search.</param>
        /// <returns>A reference to an IProduct or null if it can't find a match.</returns>
        public IProductMsi GetProduct(string key)
        {
            // A key that was never added yields null instead of an exception.
            if (this._productList.ContainsKey(key))
            {
                return ((CProductMsi)(this._productList[key]));
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Updates the product stored under the specified key.
        /// </summary>
        /// <param name="prod">New product.</param>
        /// <param name="key">The key for which to update the value.</param>
        public void UpdateProduct(IProductMsi prod, string key)
        {
            // A null product is ignored, so an entry is never cleared here. A new key adds an
            // entry and an existing key replaces it.
            if (prod != null)
            {
                this._productList[key] = prod;
            }
        }

        /// <summary>
        /// Returns the first managed product in the list.
        /// </summary>
        /// <returns>An IProductMsi reference or null if it can't find anything.</returns>
        public IProductMsi SelectManaged()
        {
            // If several products have Managed set to "1", the one returned depends on Hashtable
            // order, not on which was added first.
            string[] keys = GetProductList();
            foreach (string key in keys)
            {
                IProductMsi prod = GetProduct(key);
                // Only the exact string "1" marks a product as managed. Values such as "true" or
                // "01" do not.
                if (String.Compare(prod.Managed, "1") == 0)
                {
                    return prod;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a specific IProductMsi object.
        /// </summary>
        /// <param name="strProductCode">The product code we'll be using to search the collection by.</param>
        /// <returns>Null if it can't find a match.  A IProductMsi reference otherwise.</returns>
        public IProductMsi Select(string strProductCode)
        {
            // A null or empty code returns null without scanning. The match is case-sensitive, so
            // codes that differ only in letter case are not found.
            if (!string.IsNullOrEmpty(strProductCode))
            {
                string[] keys = GetProductList();
                foreach (string key in keys)
                {
                    IProductMsi prod = GetProduct(key);

                    if (String.Compare(prod.ProductCode, strProductCode) == 0)
                    {
                        return prod;
                    }
                }
            }
            return null;
        }

        #endregion
        #region IProductMsiManager Related Functions

        public int InitializeAll()
        {
            // Ensure msi source is there

            if (!this._iProperties.IsAdminInstall())
            {
                IProductMsi prod = SelectManaged();

                // The source check runs only outside admin installs, and only when a managed
                // product exists and is already installed.
                if (prod != null && prod.IsInstalled())
                {
                    // When everything is being removed and the UI level is at least 4, the managed
                    // product's own source must resolve. An empty result returns 1612 before any
                    // product is initialized. In every other case ResolveSource(false) is called
                    // and its result is ignored.
                    if (this._iProperties.GetUILevel() >= (uint)InstallerWrapper.INSTALLUILEVEL.INSTALLUILEVEL_REDUCED &&
                        String.Compare("ALL", this._iProperties.GetProperty("REMOVE")) == 0)
                    {
                        // add & remove is running we use the managed product's media path
                        string source = prod.ResolveSource(true);

                        if (String.IsNullOrEmpty(source))
                        {
                            // can't find the product's package 
                            return 1612;
                        }
                    }
                    else
                    {
                        // we'll have to ask for the correct source
                        prod.ResolveSource(false);
                    }
                }
            }

            // First initialize all the product msi objects
            string[] keys = GetProductList();
            // Each product builds its package data and is written back under the same key. Once
            // all are done the method returns 0.
            foreach (string key in keys)
            {
                IProductMsi prod = GetProduct(key);

                // Build the package info
                prod.InitializeProduct();

                // Update the product
                UpdateProduct(prod, key);
            }

            return 0;
        }

        /// <summary>
        /// Makes two passes over the same key snapshot. The first sums the PDM list lengths to size
        /// the result, and the second copies each product's PDMs in turn. For products with 2 and 3
        /// PDMs the result has 5 entries, grouped by product in key order. With no PDMs at all it
        /// returns an empty array, not null.
        /// </summary>
        public IProductMsiPdm[] SelectAllPdm()
        {
            // Count number of PDMs
            int pdmCount = 0;
            string[] keys = GetProductList();
            foreach (string key in keys)
            {
                IProductMsi prod = GetProduct(key);
                if (prod.PdmList != null)
                {
                    pdmCount += prod.PdmList.Length;
                }
            }

            // Create return array
            IProductMsiPdm[] temp = new IProductMsiPdm[pdmCount];

            // Populate return array
            pdmCount = 0;
            foreach (string key in keys)
            {
                IProductMsi prod = GetProduct(key);
                
                if (prod.PdmList != null && prod.PdmList.Length > 0)
                {
                    for (int i = 0; i < prod.PdmList.Length; ++i)
                    {
                        temp[pdmCount] = prod.PdmList[i];
                        ++pdmCount;
                    }
                }
            }

            return temp;
        }

        /// <summary>
        /// Returns the PDM list of the first product whose code matches exactly, and that list may
        /// itself be null. No match also gives null.
        /// </summary>
        public IProductMsiPdm[] SelectPdm(string strMsiProductCode)
        {
            string[] keys = GetProductList();
            foreach (string key in keys)
            {
                IProductMsi prod = GetProduct(key);
                if (String.Compare(prod.ProductCode, strMsiProductCode) == 0)
                {
                    return prod.PdmList;
                }
            }

            return null;
        }

        /// <summary>
        /// Products without a PDM list are skipped, and the method returns 0 whatever the PDMs do.
        /// </summary>
        public int InitializeAllPdm()
        {
            // First initialize all the product msi objects
            string[] keys = GetProductList();
            foreach (string key in keys)
            {
                IProductMsi prod = GetProduct(key);

                if (prod.PdmList != null)
                {
                    // Initialize the children
                    foreach (IProductMsiPdm pdm in prod.PdmList)
                    {
                        pdm.InitializePdm();
                    }

                    // Update the product
                    UpdateProduct(prod, key);
                }
            }

            return 0;
        }

        #endregion
    }
}
