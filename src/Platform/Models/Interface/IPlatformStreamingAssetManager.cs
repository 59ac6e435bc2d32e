/*
 * Manages streamed asset data: label and balance source setup, a nullable balance, Start, End and
 * Update calls, creation of streaming assets, registration of listeners, and a TimeUpdated event
 * with a Unix timestamp.
 */
using System;

namespace AssemblyCSharp
{
	public interface IPlatformStreamingAssetManager {
		event Action TimeUpdated;
		void SetLabelName( string labelName );
		decimal? Balance { get; }
		void SetBalanceSource( String labelName, int customerId );
		void Update();
		GameStreamingAsset Create(int assetId, string request, string tagName);
			
		void Start();
		bool End();
		void AddListener(GameStreamingAsset asset);
		void RemoveListener(GameStreamingAsset asset);

		long UnixTimeStamp { get; }
	}
}
