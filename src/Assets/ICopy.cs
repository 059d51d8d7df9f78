using System;

public interface ICopy<T>
{
    T Copy();
}
