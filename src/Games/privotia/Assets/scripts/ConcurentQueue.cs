/*
 * Generic first-in, first-out queue built on a synchronized non-generic Queue; TryDequeue returns
 * false and sets default(T) when the queue is empty.
 */
using System.Collections;

namespace AssemblyCSharp
{
	public class ConcurrentQueue<T>
	{
		public int Count 
		{
			get {return mWrapped.Count;}
		}
	
		public ConcurrentQueue ()
		{
			mWrapped = Queue.Synchronized(new Queue());
		}

		public void Enqueue(T value)
		{
			mWrapped.Enqueue(value);
		}

		public bool TryDequeue(out T value)
		{
			value = default(T);
			if(mWrapped.Count == 0)
				return false;
			
			value = (T)mWrapped.Dequeue();
			return true;
		}
		
		private Queue mWrapped;	
		
	}
}
