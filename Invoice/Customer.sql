-- Schema of database Customer: clsCustomer.Add() names no columns, so code comes before name.
DROP TABLE IF EXISTS Customer;
CREATE TABLE Customer (CustomerCode nvarchar(10), CustomerName nvarchar(50));
