/*
 * Declares an empty class, Cache, with no fields or methods.
 */
using SqliteORM;

namespace TimeMeasure
{
	class Cache
	{
	}
}
