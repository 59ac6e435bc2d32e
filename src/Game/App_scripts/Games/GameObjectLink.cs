using System;

namespace AssemblyCSharp
{
	// Holds an object that is replaced from time to time (e.g. a money policy); whoever keeps the Proxy
	// always reaches the current object and hears when it is replaced.
	public class GameObjectLink<T> where T : class
	{
		public class _Proxy
		{
			private readonly GameObjectLink<T> mLink;

			internal _Proxy(GameObjectLink<T> link)
			{
				mLink = link;
			}

			public event EventHandler OnObjectChanged;

			public T ProxiedObject
			{
				get { return mLink.LinkedObject; }
			}

			internal void NotifyChanged()
			{
				if (OnObjectChanged != null)
				{
					OnObjectChanged(this, EventArgs.Empty);
				}
			}
		}

		private T mLinkedObject;
		private readonly _Proxy mProxy;

		public GameObjectLink()
		{
			mProxy = new _Proxy(this);
		}

		public _Proxy Proxy
		{
			get { return mProxy; }
		}

		public T LinkedObject
		{
			get { return mLinkedObject; }
			set
			{
				if (mLinkedObject == value)
				{
					return;
				}
				mLinkedObject = value;
				mProxy.NotifyChanged();
			}
		}
	}
}
