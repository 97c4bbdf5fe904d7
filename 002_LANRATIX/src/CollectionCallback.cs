// Called when a collectible has been collected (see NBackGem.onCollection)
public delegate void CollectionCallback();
